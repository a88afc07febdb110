/*
 * Holds a rank score and a highscore as IntSecure values, each converted from the int passed in.
 */
using DralaTix.Misc;

namespace DralaTix.Game.EvenAndVowel
{
    public class GameStatScore
    {
        public IntSecure RankScore;
        public IntSecure Highscore;

        public GameStatScore(int rankScore, int highscore)
        {
            RankScore = rankScore;
            Highscore = highscore;
        }
    }
}
