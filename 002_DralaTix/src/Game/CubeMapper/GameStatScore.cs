/*
 * Holds the stored rank score, highscore and hard-mode flag loaded at game start, each held as an
 * IntSecure.
 */
using DralaTix.Misc;

namespace DralaTix.Game.CubeMapper
{
    public class GameStatScore
    {
        public IntSecure RankScore;
        public IntSecure Highscore;
        public IntSecure HardModeUnlocked;

        public GameStatScore(int rankScore, int highscore, int hardModeUnlocked)
        {
            RankScore = rankScore;
            Highscore = highscore;
            HardModeUnlocked = hardModeUnlocked;
        }
    }
}
