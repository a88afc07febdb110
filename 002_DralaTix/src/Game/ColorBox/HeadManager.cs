/*
 * Reads the stored ColorBox stats when the game starts, keeps them as a GameStatScore snapshot in
 * OrgScore, and then starts the GameManager. On submission it builds a new GameScore from the
 * GameManager's score, current level and highest level, and passes it to the base class.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using BrainPacket.Mid;
using UnityEngine;
using UnityEngine.UI;
using SM = DralaTix.Core.SoundManager;
using TMPro;
using DralaTix.Core;
using DralaTix.GameStats;

namespace DralaTix.Game.ColorBox
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;
        public GameStatScore OrgScore;

        protected override void StartGame()
        {
            // The cast assumes the entry under GameEnum.ColorBox is a DralaTix.GameStats.ColorBox.
            // Any other type throws InvalidCastException.
            var curGameStat = (DralaTix.GameStats.ColorBox)CoreManager.Inst.GameStatMGR.GameStats[GameEnum.ColorBox];

            OrgScore = new GameStatScore(
                curGameStat.Rankscore,
                curGameStat.Highscore.Score,
                curGameStat.CustomGameData["MaxLevelReached"],
                curGameStat.CustomGameData["LastLevelPlayed"]);

            // OrgScore is already filled before GameMGR.StartGame runs.
            GameMGR.StartGame();
        }
        public override void SubmitGameScore()
        {
            // A fresh GameScore replaces any earlier one on each submission, so only the values
            // set below are sent.
            base.GameScore = new DralaTix.GameStats.GameScore(50, DralaTix.GameStats.ColorBox.CreateCustomValuesDic());
            base.GameScore.Score = GameMGR.Score;
            base.GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
            base.GameScore.BlobValues["MaxLevelReached"] = GameMGR.MaxLevelReached;
            base.SubmitGameScore();
        }


        /// <summary>
        /// Here the maxLevelReached argument comes before lastLevelPlayed, and the call above
        /// passes them in that order.
        /// </summary>
        public class GameStatScore
        {
            public IntSecure RankScore;
            public IntSecure Highscore;
            public IntSecure MaxLevelReached;
            public IntSecure LastLevelPlayed;
            public GameStatScore(int rankScore, int highscore, int maxLevelReached, int lastLevelPlayed)
            {
                RankScore = rankScore;
                Highscore = highscore;
                MaxLevelReached = maxLevelReached;
                LastLevelPlayed = lastLevelPlayed;
            }
        };
    };
}
