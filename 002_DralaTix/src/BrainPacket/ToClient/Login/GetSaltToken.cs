/*
 * Reply that carries the salt token returned by the server.
 */
using BrainPacket.Mid;

namespace BrainPacket.ToClient.Login
{
	public class GetSaltToken
	{
		public string SaltToken;

		public GetSaltToken(string saltToken)
		{
			this.SaltToken = saltToken;
		}
	}
}
