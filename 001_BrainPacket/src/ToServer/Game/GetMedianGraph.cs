/*
 * Request for the median graph of one game; it carries only the GameEnum.
 */
using BrainPacket.Mid;
using MyLib.ValueTypes;
using BrainPacket.ValueTypes;

namespace BrainPacket.ToServer.Game
{
    public class GetMedianGraph
    {
        public GameEnum GameEnum;

        public GetMedianGraph(GameEnum gameEnum)
            : base()
        {
            GameEnum = gameEnum;
        }
    }
}
