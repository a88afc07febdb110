/*
 * Bridges MathUp to the stored stats. StartGame copies the saved rank score, high score and the
 * two custom level values into OrgScore before GameManager.StartGame reads them. SubmitGameScore
 * packs the score, last level and best level into a new GameScore before the base submission,
 * using the keys created by GameStats.MathUp.CreateCustomValuesDic.
 */
using UnityEngine;
using DralaTix.UI;
using DralaTix.Misc;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Core;

namespace DralaTix.Game.MathUp
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;
        public GameStatScore OrgScore;

        protected override void StartGame()
        {
            var gameStat = (DralaTix.GameStats.MathUp)CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.MathUp];
            OrgScore = new GameStatScore(gameStat.Rankscore, gameStat.Highscore.Score,
                        gameStat.CustomGameData["LastLevelPlayed"], gameStat.CustomGameData["MaxLevelReached"]);

            GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            // Pause is disabled once a score is being submitted.
            Button_Pause.interactable = false;
            GameScore = new GameScore(50, DralaTix.GameStats.MathUp.CreateCustomValuesDic());
            GameScore.Score = GameMGR.Score;
            GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
            GameScore.BlobValues["MaxLevelReached"] = (int)GameMGR.MaxLevelReached;
            base.SubmitGameScore();
        }

        /// <summary>
        /// Holds the stored stats as they were when this session started.
        /// </summary>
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
