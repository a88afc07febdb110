/*
 * Links the UniqueSearch game to the shared head manager. On start it copies the rank score, high
 * score and saved last and maximum levels into OrgScore, then starts the game manager, which reads
 * them. Submitting records the score with the current and highest levels. Pause and resume also
 * disable or enable the game manager.
 */
using DralaTix.Core;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Misc;
using DralaTix.GameStats;

namespace DralaTix.Game.UniqueSearch
{
    public class HeadManager : GameMisc.BaseHeadManager
    {
        public GameManager GameMGR;
        public GameStatScore OrgScore;

        protected override void StartGame()
        {
            var gameStat = (GameStats.UniqueSearch)CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.UniqueSearch];
            // The two levels are read from CustomGameData by key, and the stored rank score is
            // cast to int.
            OrgScore = new GameStatScore((int)gameStat.Rankscore, gameStat.Highscore.Score, gameStat.CustomGameData["LastLevelPlayed"], gameStat.CustomGameData["MaxLevelReached"]);

            GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            GameScore = new GameStats.GameScore(50, GameStats.UniqueSearch.CreateCustomValuesDic());
            GameScore.Score = this.GameMGR.Score;

            // The level at game end is saved as the last one played; StartGame passes it to the
            // level slider next time.
            GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
            GameScore.BlobValues["MaxLevelReached"] = GameMGR.MaxLevelReached;

            base.SubmitGameScore();
        }

        public override void PauseGame()
        {
            GameMGR.enabled = false;
            base.PauseGame();
        }

        public override void ResumeGame()
        {
            GameMGR.enabled = true;
            base.ResumeGame();
        }

        public class GameStatScore
        {
            public IntSecure RankScore;
            public IntSecure Highscore;
            public IntSecure LastLevelPlayed;
            public IntSecure MaxLevelReached;

            public GameStatScore(int rankScore, int highscore, int lastLevelPlayed, int maxLevelReached)
            {
                RankScore = rankScore;
                Highscore = highscore;
                LastLevelPlayed = lastLevelPlayed;
                MaxLevelReached = maxLevelReached;
            }
        }
    }
}
