/*
 * Request for one player's data in one game. The class does not derive from BasePacket, so
 * base.ToString() in ToString gives the type's full name, followed by FacebookID.
 */
using MyLib.ValueTypes;

using BrainPacket.Mid;

namespace BrainPacket.ToServer.Game
{
    public class GetGameData
    {
        public GameEnum GameEnum;
        public ulong FacebookID;

        public GetGameData(GameEnum gameEnum, ulong facebookID)
            : base()
        {
            GameEnum = gameEnum;
            FacebookID = facebookID;
        }

        public override string ToString()
        {
            return base.ToString() + "\nFacebookID: " + FacebookID;
        }
    }
}
