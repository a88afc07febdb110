/*
 * Holds the player's saved rank score, highscore and highest unlocked level as IntSecure values,
 * filled once through the constructor.
 */
using DralaTix.Misc;

namespace DralaTix.Game.AlphabetSort
{
    public class GameStatScore
    {
        public GameStatScore(int rankScore, int highscore, int maxLevelReached)
        {
            this.RankScore = rankScore;
            this.Highscore = highscore;
            this.MaxLevelReached = maxLevelReached;
        }

        public IntSecure RankScore;

        public IntSecure Highscore;

        public IntSecure MaxLevelReached;
    }
}
