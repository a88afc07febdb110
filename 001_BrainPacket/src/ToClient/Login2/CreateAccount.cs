/*
 * Reply to account creation holding the account ID and an outcome: success, or failure because the
 * account exists or too many accounts came from one device or IP.
 */
namespace BrainPacket.ToClient.Login2
{
    public class CreateAccount : BasePacket
    {        
        public enum _CreateAccountState
        {
            Success,
            Fail_AccountExist,
            Fail_CreatedTooManyDevice,
            Fail_CreatedTooManyIP
        }
        public ulong FacebookID;
        public _CreateAccountState CreateAccountState;

        public CreateAccount(_CreateAccountState createAccountState, ulong facebookID)
            : base()
        {
            CreateAccountState = createAccountState;
            FacebookID = facebookID;
        }

        public override string ToString()
        {
            return "FacebookID: " + FacebookID + "\nCreateAccountState: " + CreateAccountState.ToString();
        }
    }
}
