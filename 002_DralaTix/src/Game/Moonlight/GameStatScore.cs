/*
 * An immutable record of four ints: rank score, highscore, last level played and highest level
 * reached. All four are set once in the constructor.
 */
namespace DralaTix.Game.Moonlight {
    public class GameStatScore {
        public readonly int RankScore;
        public readonly int Highscore;
        public readonly int LastLevelPlayed;
        public readonly int MaxLevelReached;

        public GameStatScore(int rankScore, int highscore, int lastLevelPlayed, int maxLevelReached) {
            RankScore = rankScore;
            Highscore = highscore;
            LastLevelPlayed = lastLevelPlayed;
            MaxLevelReached = maxLevelReached;
        }
    }
}
