/*
 * Base for every server-to-client reply, holding an error code and a message. ErrorCode -1 means
 * no error, and any other value, including 0, counts as an error.
 */
namespace BrainPacket.ToClient
{
    public class BasePacket
    {
		public int ErrorCode = -1;
		public string Error;       
        
		/// <summary>
		/// Only code 0 is a connection error, and HasError reports true for that code as well.
		/// </summary>
		public bool HasConnectionError()
		{	
			if( ErrorCode == 0 )
				return true;
			else
				return false;
		}
		public bool HasError()
		{	
			if( this.ErrorCode == -1 )
				return false;
			else
				return true;
		}

		public BasePacket( int errorCode, string error )
        {	
			ErrorCode = errorCode;
			Error = error;
        }
        public BasePacket()
        {
        }

		public string GetErrorString()
		{	return "ErrorCode: " + this.ErrorCode + "\nErrorMsg: " + this.Error;
		}
		public override string ToString()
		{	if( this.HasError() )
				return "ErrorCode: " + this.ErrorCode + "\nErrorMsg: " + this.Error;
			else
				return "ErrorCode: "+-1;
		}
    }
}
