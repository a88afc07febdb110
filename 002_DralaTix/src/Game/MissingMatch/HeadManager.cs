/*
 * Bridges the MissingMatch game to stored player stats. StartGame snapshots rank score, high score
 * and the last and highest levels into OrgScore, then starts GameManager. SubmitGameScore copies
 * the run's score and levels into a new GameScore before the base class submits it.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;

namespace DralaTix.Game.MissingMatch
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;
        public GameStatScore OrgScore;

        protected override void StartGame()
        {
            // The cast requires the stats entry for MissingMatch to be this type, and its custom
            // data must hold both level keys, which are read as ints.
            DralaTix.GameStats.MissingMatch missingMatch = (DralaTix.GameStats.MissingMatch)CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.MissingMatch];

            this.OrgScore = new HeadManager.GameStatScore((int)missingMatch.Rankscore, missingMatch.Highscore.Score, missingMatch.CustomGameData["LastLevelPlayed"], missingMatch.CustomGameData["MaxLevelReached"]);

            this.GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            this.GameScore = new GameScore(50, DralaTix.GameStats.MissingMatch.CreateCustomValuesDic());

            this.GameScore.Score = this.GameMGR.Score;
            this.GameScore.BlobValues["LastLevelPlayed"] = this.GameMGR.Level;
            this.GameScore.BlobValues["MaxLevelReached"] = this.GameMGR.MaxLevelReached;
            base.SubmitGameScore();
        }

        /// <summary>
        /// Snapshot of the stored stats taken at game start; GameManager reads its levels to seed
        /// the level slider and MaxLevelReached.
        /// </summary>
        public class GameStatScore
        {
            public IntSecure RankScore;
            public IntSecure Highscore;
            public IntSecure LastLevelPlayed;
            public IntSecure MaxLevelReached;

            public GameStatScore(int rankScore, int highscore, int lastLevelPlayed, int maxLevelReached)
            {
                this.RankScore = rankScore;
                this.Highscore = highscore;
                this.LastLevelPlayed = lastLevelPlayed;
                this.MaxLevelReached = maxLevelReached;
            }
        }
    }
}
