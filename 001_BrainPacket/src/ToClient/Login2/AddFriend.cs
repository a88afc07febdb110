/*
 * Reply to a friend request giving the outcome (success, no such friend, or already a friend) and
 * the friend's ID, which ToString labels FacebookID.
 */
namespace BrainPacket.ToClient.Login2
{
	public class AddFriend : BasePacket
	{
		public enum _CallbackType
		{
			Success,
			NoExist,
			AlreadyFriend
		}
		public _CallbackType CallbackType;
		public ulong FriendID;
		
		public AddFriend( _CallbackType callbackType, ulong friendID )
			: base()
		{	CallbackType = callbackType;
			FriendID = friendID;
		}

		public override string ToString()
		{	return "CallbackType: "+ CallbackType + "\nFacebookID: "+ FriendID;
		}
   }
}
