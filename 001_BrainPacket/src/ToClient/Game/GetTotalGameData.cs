/*
 * Reply with a player's full saved state for one game: scores, the date of the high score, a JSON
 * string of high scores, a text blob and the percentile rank.
 */
using System.Text;
using MyLib.ValueTypes;


namespace BrainPacket.ToClient.Game
{
    public class GetTotalGameData : BasePacket
    {
        public int Rankscore;
        public int Highscore;
        public Date DateOfHighscore;
        public string JsonHighscores;
        public string TextBlob;
        public byte PercentileRank;

        public bool HavePlayedBefore()
        {
            return Highscore != 0;
        }

        /// <summary>
        /// Builds a blank record with zero scores, a Date built from (1, 1, 1), empty strings and
        /// rank 0, so ToString meets no null strings.
        /// </summary>
        public GetTotalGameData()
            : this(0, 0, new Date(1, 1, 1), "", "", 0)
        {
        }

        public GetTotalGameData(int rankscore, int highscore, Date dateOfHighscore, string jsonHighscores, string textblob, byte percentileRank)
            : base()
        {
            Rankscore = rankscore;
            Highscore = highscore;
            DateOfHighscore = dateOfHighscore;
            JsonHighscores = jsonHighscores;
            TextBlob = textblob;
            PercentileRank = percentileRank;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("Rankscore: " + Rankscore + "\n");
            sText.Append("Highscore: " + Highscore + "\n");
            sText.Append("DateOfHighscore: " + DateOfHighscore.ToString() + "\n");
            // JsonHighscores.ToString() throws when JsonHighscores is null, so a record built with
            // the six-argument constructor needs a non-null string here.
            sText.Append("JsonHighscores: " + JsonHighscores.ToString() + "\n");
            sText.Append("TextBlob: " + TextBlob + "\n");
            sText.Append("PercentileRank: " + PercentileRank);
            return sText.ToString();
        }
    }
}
