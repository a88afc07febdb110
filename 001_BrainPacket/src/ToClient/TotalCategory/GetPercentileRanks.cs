/*
 * Reply with percentile ranks per game category plus an overall Total, each stored as an _Item of
 * rank and player count. Because _Item is a struct, Total and the dictionary values are copies, so
 * changing a value read out does not change the packet.
 */
using System.Collections.Generic;
using System.Text;
using MyLib.ValueTypes;
using BrainPacket.Mid;

namespace BrainPacket.ToClient.TotalCategory
{
    public class GetPercentileRanks : BasePacket
    {
        public struct _Item
        {
            public byte PercentileRank;
            public int PlayerCount;
            public _Item(byte percentileRank, int playerCount)
            {
                PercentileRank = percentileRank;
                PlayerCount = playerCount;
            }
        }

        public _Item Total;
        public Dictionary<GameCategory, _Item> GameCat_PercentileRanks;

        public GetPercentileRanks(_Item total, Dictionary<GameCategory, _Item> gameCat_PercentileRanks)
            : base()
        {
            Total = total;
            GameCat_PercentileRanks = gameCat_PercentileRanks;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            // Output looks like "Total. PlayerCount: 120 PercentileRank: 75", followed by one such
            // line per category, each ending in a newline.
            sText.Append("Total. PlayerCount: " + Total.PlayerCount + " PercentileRank: " + Total.PercentileRank + "\n");
            foreach (var gameCat_PercentileRank in GameCat_PercentileRanks)
                sText.Append(
                    gameCat_PercentileRank.Key.ToString() +
                    ". PlayerCount: " + gameCat_PercentileRank.Value.PlayerCount +
                    " PercentileRank: " + gameCat_PercentileRank.Value.PercentileRank
                    + "\n");
            return sText.ToString();
        }
    }
}
