/*
 * Snapshots the stored MemoryGrid stats into OrgScore when the game starts, then starts the
 * GameManager, whose StartGame reads OrgScore. Submission sends the session score, the current
 * level and the highest level reached.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using BrainPacket.Mid;
using UnityEngine;
using SM = DralaTix.Core.SoundManager;

namespace DralaTix.Game.MemoryGrid
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;
        public GameStatScore OrgScore;

        protected override void StartGame()
        {
            GameStats.MemoryGrid curGameStat = (GameStats.MemoryGrid)CoreManager.Inst.GameStatMGR.GameStats[GameEnum.MemoryGrid];

            // Argument order matches this namespace's GameStatScore: last level played, then max
            // level.
            OrgScore = new GameStatScore(
                curGameStat.Rankscore,
                curGameStat.Highscore.Score,
                curGameStat.CustomGameData["LastLevelPlayed"],
                curGameStat.CustomGameData["MaxLevelReached"]);

            GameMGR.StartGame();
        }
        public override void SubmitGameScore()
        {
            base.GameScore = new GameStats.GameScore(50, GameStats.MemoryGrid.CreateCustomValuesDic());
            base.GameScore.Score = GameMGR.Score;
            base.GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
            // Takes the larger of the stored and session maximum, so the submitted value never
            // falls below the stored one.
            base.GameScore.BlobValues["MaxLevelReached"] = Mathf.Max(OrgScore.MaxLevelReached, GameMGR.MaxLevelReached);
            base.SubmitGameScore();
        }
    }
}
