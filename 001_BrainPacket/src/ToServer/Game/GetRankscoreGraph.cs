/*
 * Request for the rank score distribution of one game, limited to one gender and age group, plus
 * IDs whose scores should also be looked up.
 */
using System.Text;

using BrainPacket.Mid;
using MyLib.ValueTypes;
using BrainPacket.ValueTypes;

namespace BrainPacket.ToServer.Game
{
    public class GetRankscoreGraph
    {
        public GameEnum GameEnum;
        public GenderAgeGroup GenderAgeGroup;
        public ulong[] SearchFacebookIDScores;

        public GetRankscoreGraph(GameEnum gameEnum, GenderAgeGroup genderAgeGroup, ulong[] searchFacebookIDScores)
            : base()
        {
            GameEnum = gameEnum;
            GenderAgeGroup = genderAgeGroup;
            SearchFacebookIDScores = searchFacebookIDScores;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("FacebookIDs:\n");
            // Only the IDs are printed, not GameEnum or the group. A null SearchFacebookIDScores
            // throws here, and the final newline is removed afterwards.
            foreach (ulong item in SearchFacebookIDScores)
            {
                sText.Append(item + "\n");
            }
            sText.Remove(sText.Length - 1, 1);
            return sText.ToString();
        }
    }
}
