/*
 * Request for a player's full saved data in one game, sent with an access token; ToString prints
 * the type name and FacebookID but not the token.
 */
using MyLib.ValueTypes;

using BrainPacket.Mid;

namespace BrainPacket.ToServer.Game
{
    public class GetTotalGameData
    {
        public GameEnum GameEnum;
        public ulong FacebookID;
        public string AccessToken;
        public GetTotalGameData(GameEnum gameEnum, ulong facebookID, string accessToken)
            : base()
        {
            GameEnum = gameEnum;
            FacebookID = facebookID;
            AccessToken = accessToken;
        }

        public override string ToString()
        {
            return base.ToString() + "\nFacebookID: " + FacebookID;
        }
    }
}
