/*
 * Request to remove several friends of a user, sent with an access token.
 */
using System.Text;

using BrainPacket.Mid;
using MyLib.ValueTypes;

namespace BrainPacket.ToServer.Login2
{
	public class DeleteFriends
	{
        public ulong UserID;
        public string AccessToken;
		public ulong[] FriendIDs;
        public DeleteFriends(ulong userID, string accessToken, ulong[] friendIDs)
			: base()
        {
            UserID = userID;
            AccessToken = accessToken;
			FriendIDs = friendIDs;
        }

		public override string ToString()
		{	StringBuilder sText= new StringBuilder();
            sText.Append("UserID: " + UserID + "\n");
            sText.Append("AccessToken: " + AccessToken + "\n");
			sText.Append("FriendIDs: ");
			foreach( ulong friendID in FriendIDs )
				sText.Append( friendID +"," );
			// Removes the trailing comma, so IDs {5, 7} give "FriendIDs: 5,7". With no IDs, the
			// space after the colon is removed instead.
			sText.Remove(sText.Length-1, 1);
			return sText.ToString();
		}
    }
}
