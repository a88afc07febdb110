/*
 * Connects SpinBoard to the shared stats system. StartGame reads the stored stats and custom level
 * data into OrgScore, and only then tells GameManager to start, which reads OrgScore.
 * SubmitGameScore packs the final score, current level and highest level into a GameScore before
 * handing it to the base submission.
 */
using System.Collections.Generic;
using UnityEngine;

using DralaTix.Core;
using BrainPacket.Mid;
using DralaTix.Game.SpinBoard;
using DralaTix.Misc;
using DralaTix.GameStats;

namespace DralaTix.Game.SpinBoard {
    public class HeadManager : DralaTix.GameMisc.BaseHeadManager {
        public GameManager GameMGR;

        public GameStatScore OrgScore;

        public Camera Camera_3DLayer, Camera_FGLayer;



        protected override void StartGame() {
            DralaTix.GameStats.SpinBoard spinBoardStat = (DralaTix.GameStats.SpinBoard)CoreManager.Inst.GameStatMGR.GameStats[GameEnum.SpinBoard];
            // Both level keys must be present, because the Dictionary indexer throws
            // KeyNotFoundException otherwise.
            Dictionary<string, int> dict = spinBoardStat.CustomGameData;

            this.OrgScore = new GameStatScore(spinBoardStat.Rankscore, spinBoardStat.Highscore.Score, dict["LastLevelPlayed"], dict["MaxLevelReached"]);
            this.GameMGR.StartGame();
        }

        public override void SubmitGameScore() {
            GameScore = new GameScore(50, DralaTix.GameStats.SpinBoard.CreateCustomValuesDic());

            GameScore.Score = GameMGR.Score;

            GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
            GameScore.BlobValues["MaxLevelReached"] = GameMGR.MaxLevelReached;

            
            base.SubmitGameScore();
        }
    }
}
