/*
 * Sets up and scores the Even and Vowel game. StartGame records the stored rank score and high
 * score in OrgScore and starts GameManager. SubmitGameScore copies GameManager's score into a new
 * record before the base submission.
 */
using MyLib.Extends;
using UnityEngine;
using BrainPacket.Mid;
using MyLib;
using DralaTix.Core;
using DralaTix.GameStats;
using DralaTix.GameMisc;

namespace DralaTix.Game.EvenAndVowel
{
    public class HeadManager : BaseHeadManager
    {
        public GameStatScore OrgScore;
        public GameManager GameMGR;

        protected override void StartGame()
        {
            // The cast throws if the entry stored under EvenAndVowel is a different stats type.
            var gameStat = (GameStats.EvenAndVowel)CoreManager.Inst.GameStatMGR.GameStats[GameEnum.EvenAndVowel];
            OrgScore = new GameStatScore((int)gameStat.Rankscore, gameStat.Highscore.Score);
            GameMGR.StartGame();
        }
        public override void SubmitGameScore()
        {
            GameScore = new GameStats.GameScore(50, GameStats.EvenAndVowel.CreateCustomValuesDic());
            GameScore.Score = GameMGR.Score;
            base.SubmitGameScore();
        }

    }
}
