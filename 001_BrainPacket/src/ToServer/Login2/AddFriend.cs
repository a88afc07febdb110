/*
 * Friend request that names the friend by a string; ToString prints FriendName under the
 * AccountName label and includes the access token.
 */
using BrainPacket.Mid;
using MyLib.ValueTypes;

namespace BrainPacket.ToServer.Login2
{
	public class AddFriend
	{
		public ulong UserID;
        public string AccessToken;
		public string FriendName;

        public AddFriend(ulong userID, string accessToken, string friendName)
			: base()
		{	UserID = userID;
            AccessToken = accessToken;
			FriendName = friendName;
		}


		public override string ToString()
		{	
			return "UserID: "+ UserID + "\nAccessToken: " + AccessToken + "\nAccountName: "+ FriendName;
		}
    }
}
