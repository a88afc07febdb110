/*
 * Connects RouteTracker to stored player stats. StartGame snapshots rank score, high score and the
 * last and highest levels into OrgScore, then starts GameManager. SubmitGameScore copies the run's
 * score, highest level and current level into a fresh GameScore before the base class submits it.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;

namespace DralaTix.Game.RouteTracker
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;
        public GameStatScore OrgScore;

        protected override void StartGame()
        {
            DralaTix.GameStats.RouteTracker routeTracker = (DralaTix.GameStats.RouteTracker)CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.RouteTracker];
            // The stats entry must be the RouteTracker type and its custom data must contain both
            // level keys. OrgScore is assigned before GameMGR.StartGame runs.
            this.OrgScore = new GameStatScore((int)routeTracker.Rankscore, routeTracker.Highscore.Score, routeTracker.CustomGameData["LastLevelPlayed"], routeTracker.CustomGameData["MaxLevelReached"]);
            this.GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            this.GameScore = new GameScore(50, DralaTix.GameStats.RouteTracker.CreateCustomValuesDic());
            this.GameScore.Score = this.GameMGR.Score;
            this.GameScore.BlobValues["MaxLevelReached"] = this.GameMGR.MaxLevelReached;
            this.GameScore.BlobValues["LastLevelPlayed"] = this.GameMGR.Level;
            base.SubmitGameScore();
        }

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
