/*
 * Request that submits a player's new scores for one game and asks for a percentile rank in
 * return. It also sends the high score date, the JSON high scores, a blob, a hashed rank score and
 * an access token.
 */
using System.Text;
using BrainPacket.Mid;
using MyLib.ValueTypes;

namespace BrainPacket.ToServer.Game
{
    public class SubmitScoreGetPercentileRank
    {
        public GameEnum GameEnum;
        public ulong FacebookID;
        public int Rankscore;
        public int Highscore;
        public Date DateOfHighscore;
        public string JsonHighscores;
        public string Blob;
        public string HashedRankscore;
        public string AccessToken;
        /// <summary>
        /// The last two parameters are accessToken and then hashedRankscore, the reverse of the
        /// field order; both are strings, so swapping them still compiles.
        /// </summary>
        public SubmitScoreGetPercentileRank(GameEnum gameEnum, ulong facebookID, int rankscore, int highscore, Date dateOfHighscore,
            string jsonHighscores, string blob, string accessToken, string hashedRankscore)
            : base()
        {
            GameEnum = gameEnum;
            FacebookID = facebookID;
            Rankscore = rankscore;
            Highscore = highscore;
            DateOfHighscore = dateOfHighscore;
            JsonHighscores = jsonHighscores;
            Blob = blob;
            AccessToken = accessToken;
            HashedRankscore = hashedRankscore;
        }

        public override string ToString()
        {
            StringBuilder sText = new StringBuilder();
            sText.Append(base.ToString() + "\n");
            sText.Append("FacebookID: " + FacebookID + "\n");
            sText.Append("Rankscore: " + Rankscore + "\n");
            sText.Append("Highscore: " + Highscore + "\n");
            sText.Append("DateOfHighscore: " + DateOfHighscore + "\n");
            sText.Append("JsonHighscores: " + JsonHighscores + "\n");
            sText.Append("Blob: " + Blob + "\n");
            sText.Append("AccessToken: " + AccessToken + "\n");
            // Every field except GameEnum is printed, and the text keeps its trailing newline.
            sText.Append("HashedRankscore: " + HashedRankscore + "\n");
            return sText.ToString();
        }
    }
}
