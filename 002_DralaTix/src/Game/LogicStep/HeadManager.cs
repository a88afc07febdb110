/*
 * Connects the puzzle to the shared game-stat system. At start it copies the stored LogicStep rank
 * score, high score, last level and best level into OrgScore and starts the GameManager. At the
 * end it packs the session score and levels into a GameScore before the base class submits it.
 */
namespace DralaTix.Game.LogicStep {
    using DralaTix.GameStats;
    using BrainPacket;
    using DralaTix.Misc;
    using UnityEngine;

    public class HeadManager : DralaTix.GameMisc.BaseHeadManager
    {
		public GameManager GameMGR;
        public GameStatScore OrgScore;

		protected override void StartGame()
        {
            DralaTix.GameStats.LogicStep gameStat = (DralaTix.GameStats.LogicStep)DralaTix.Core.CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.LogicStep];
            // The custom data keys read here are the same ones SubmitGameScore writes back.
            OrgScore = new GameStatScore(
                gameStat.Rankscore,
                gameStat.Highscore.Score,
                gameStat.CustomGameData["LastLevelPlayed"],
                gameStat.CustomGameData["MaxLevelReached"]
            );

            GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            // Pausing is turned off before the score is built and submitted.
            Button_Pause.interactable = false;
            GameScore = new GameScore(50, DralaTix.GameStats.LogicStep.CreateCustomValuesDic());
            GameScore.Score = GameMGR.Score;
            GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
            // The explicit cast turns the IntSecure value into the int stored in the blob.
            GameScore.BlobValues["MaxLevelReached"] = (int)GameMGR.MaxLevelReached;
            base.SubmitGameScore();
        }

        // --------------------------------------

        public class GameStatScore
        {
            /// <summary>
            /// Values at session start; GameManager.StartGame reads the two level fields to set up
            /// the level slider and the best level.
            /// </summary>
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
