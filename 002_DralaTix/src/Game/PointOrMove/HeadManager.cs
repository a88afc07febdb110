/*
 * Links the shared head-manager flow to the PointOrMove GameManager: StartGame stores the saved
 * rank score and high score as OrgScore before starting the GameManager, and SubmitGameScore fills
 * in the round's score before the base submission.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using UnityEngine;

namespace DralaTix.Game.PointOrMove {

    public class HeadManager : BaseHeadManager{


        public GameStatScore OrgScore {
            get;
            private set;
        }
        public GameManager GameMGR;


        protected override void StartGame() {
            GameStats.PointOrMove GameStat = (GameStats.PointOrMove)CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.PointOrMove];
            OrgScore = new GameStatScore(
                (int)GameStat.Rankscore,
                GameStat.Highscore.Score
                );

            GameMGR.StartGame();
        }

        public override void SubmitGameScore() {

            // A new GameScore is built on each submit, and its Score is copied from GameMGR.
            GameScore = new GameStats.GameScore(50, GameStats.PointOrMove.CreateCustomValuesDic());
            GameScore.Score = GameMGR.Score;
            base.SubmitGameScore();
        }
    }
}
