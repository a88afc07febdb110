/*
 * Request for category percentile ranks computed from given scores, with one rank score per game.
 */
using System.Collections.Generic;
using BrainPacket.Mid;

namespace BrainPacket.ToServer.TotalCategory
{
    public class GetPercentileRanksByScores
    {
        public Dictionary<GameEnum, int> GameEnum_Rankscore;

        public GetPercentileRanksByScores(Dictionary<GameEnum, int> gameEnum_Rankscore)
        {
            GameEnum_Rankscore = gameEnum_Rankscore;
        }
    }
}
