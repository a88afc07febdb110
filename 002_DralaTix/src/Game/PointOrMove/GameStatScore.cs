/*
 * The same rank score and highscore pair, kept as IntSecure values set from plain ints.
 */
using DralaTix.Misc;

namespace DralaTix.Game.PointOrMove {
    public class GameStatScore {
        public IntSecure RankScore;
        public IntSecure Highscore;

        public GameStatScore(int rankScore, int highscore) {
            RankScore = rankScore;
            Highscore = highscore;
        }
    }
}
