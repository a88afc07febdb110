/*
 * Request for the percentile rank a given rank score reaches in one game; ToString prints the type
 * name and Rankscore but not GameEnum.
 */
using BrainPacket.Mid;

namespace BrainPacket.ToServer.Game
{
    public class GetPercentileRank
    {
        public GameEnum GameEnum;
        public int Rankscore;

        public GetPercentileRank(GameEnum gameEnum, int rankscore)
            : base()
        {
            GameEnum = gameEnum;
            Rankscore = rankscore;
        }

        public override string ToString()
        {
            return base.ToString() + "\nRankscore: " + Rankscore;
        }
    }
}
