/*
 * Request for a salt token, sent with a numeric account ID and an access token.
 */
using BrainPacket.Mid;

namespace BrainPacket.ToServer.Login
{
	public class GetSaltToken
	{
		public ulong facebookID;

		public string accessToken;

		public GetSaltToken(ulong facebookID, string accessToken)
		{
			this.facebookID = facebookID;
			this.accessToken = accessToken;
		}
	}
}
