/*
 * Reply with one player's scores for a game: rank score, high score and percentile rank. It is
 * built through base(), so ErrorCode stays -1.
 */
using System.Text;
using MyLib.ValueTypes;
using BrainPacket.ValueTypes;

namespace BrainPacket.ToClient.Game
{
    public class GetGameData : BasePacket
    {
        public int Rankscore;
        public int Highscore;
        public byte PercentileRank;

        /// <summary>
        /// A high score of 0 is read as never having played, so Highscore 150 returns true and 0
        /// returns false.
        /// </summary>
        public bool HavePlayedBefore()
        {
            return Highscore != 0;
        }

        public GetGameData(int rankscore, int highscore, byte percentileRank)
            : base()
        {
            Rankscore = rankscore;
            Highscore = highscore;
            PercentileRank = percentileRank;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("Rankscore: " + Rankscore + "\n");
            sText.Append("Highscore: " + Highscore + "\n");
            sText.Append("PercentileRank: " + PercentileRank);
            return sText.ToString();
        }
    }
}
