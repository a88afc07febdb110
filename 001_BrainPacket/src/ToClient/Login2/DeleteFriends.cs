/*
 * Friend-deletion reply with no data besides a constant field and the error fields.
 */
namespace BrainPacket.ToClient.Login2
{
	public class DeleteFriends : BasePacket
	{
        public int Nothing = 1; 
        
        public DeleteFriends()
			: base()
        {
        }
    }
}
