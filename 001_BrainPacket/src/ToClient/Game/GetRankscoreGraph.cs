/*
 * Reply describing a rank score distribution. Scores and PlayerCount are parallel arrays read at
 * the same index, and PlayerScores holds extra pairs. A null Scores marks a reply with no
 * distribution, and both AreThereEnoughPlayers and ToString check for it.
 */
using System.Text;
using MyLib.ValueTypes;
using BrainPacket.ValueTypes;

namespace BrainPacket.ToClient.Game
{
    public class GetRankscoreGraph : BasePacket
    {
        public int[] Scores;
        public int[] PlayerCount;
        public Pair<int>[] PlayerScores; //Facebook value to rankscore

        /// <summary>
        /// Sums every bucket, so PlayerCount {3, 5, 2} gives 10; a null PlayerCount throws.
        /// </summary>
        public int TotalPlayerCount()
        {
            int result = 0;
            foreach (int playercount in this.PlayerCount)
                result += playercount;
            return result;
        }

        public bool AreThereEnoughPlayers() //dont call if it hasError
        {
            return Scores != null;
        }

        public GetRankscoreGraph(int[] scores, int[] playerCount, Pair<int>[] playerScores)
            : base()
        {
            Scores = scores;
            PlayerCount = playerCount;
            PlayerScores = playerScores;
        }

        public override string ToString()
        {
            if (Scores == null)
                return base.ToString() + "\nNull values";

            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("{Score;PlayerCount}\n");
            // PlayerCount must have at least as many entries as Scores, because both are read with
            // the same i.
            for (int i = 0; i < Scores.Length; i++)
            {
                sText.Append("(");
                sText.Append(Scores[i]);
                sText.Append(";");
                sText.Append(PlayerCount[i]);
                sText.Append(")\n");
            }
            sText.Append("FacebookIDScoreSearch:\n");
            foreach (Pair<int> item in PlayerScores)
            {
                sText.Append(item.ValueA + ";" + item.ValueB + "\n");
            }
            sText.Remove(sText.Length - 1, 1);
            return sText.ToString();
        }
    }
}
