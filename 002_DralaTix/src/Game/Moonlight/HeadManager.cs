/*
 * Loads the saved Moonlight stats when a game starts and reports the result when it ends.
 * StartGame takes a snapshot of the saved scores in OrgScore before GameMGR starts, and
 * SubmitGameScore copies GameMGR's score and levels into GameScore before the base class submits
 * it.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;
using BrainPacket.Mid;
using UnityEngine;

namespace DralaTix.Game.Moonlight {
    public class HeadManager : BaseHeadManager {
        public GameStatScore OrgScore;

        public GameManager GameMGR;


        protected override void StartGame() {

            CoreManager.SetScreenOrientationPortrait();

            //Setting org score...


            DralaTix.GameStats.Moonlight gameStat = (DralaTix.GameStats.Moonlight)CoreManager.Inst.GameStatMGR.GameStats[GameEnum.Moonlight];

            // Keeps the saved rank score, high score, last level played and highest level reached
            // from before this game.
            OrgScore = new GameStatScore((int)gameStat.Rankscore, gameStat.Highscore.Score, gameStat.CustomGameData["LastLevelPlayed"], gameStat.CustomGameData["MaxLevelReached"]);

            GameMGR.StartGame();
        }

        public override void SubmitGameScore() {
            // GameScore must be filled here, before base.SubmitGameScore runs at the end of this
            // method.
            GameScore = new GameScore(50, DralaTix.GameStats.Moonlight.CreateCustomValuesDic());

            GameScore.Score = GameMGR.Score;

            GameScore.BlobValues["MaxLevelReached"] = GameMGR.MaxLevelReached;
            GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;

            base.SubmitGameScore();
        }
    }
}
