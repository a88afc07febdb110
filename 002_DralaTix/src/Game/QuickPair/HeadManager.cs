/*
 * Connects the QuickPair game to the shared head manager: starting hands off to the game manager,
 * and submitting builds a fresh score record that carries the game manager's score.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using UnityEngine;
using UnityEngine.UI;


namespace DralaTix.Game.QuickPair
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;

        protected override void StartGame()
        {
            GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            GameScore = new GameStats.GameScore(50, GameStats.QuickPair.CreateCustomValuesDic());
            GameScore.Score = this.GameMGR.Score;
            base.SubmitGameScore();
        }
    }
}
