/*
 * Loads this game's saved stats into OrgScore before starting GameManager. On submit, it packs the
 * final score, the last level and the best level into a GameScore for the base class.
 */
using DralaTix.GameMisc;
using DralaTix.GameStats;
using BrainPacket.Mid;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.Game.MemoryGridFlag
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;

        public GameStatScore OrgScore;


        protected override void StartGame()
        {
            var CustomStat = Core.CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.MemoryGridFlag] as GameStats.MemoryGridFlag;
            Dictionary<string, int> CustomData = CustomStat.CustomGameData;
            // Throws KeyNotFoundException if either key is missing from CustomGameData.
            OrgScore = new GameStatScore((int)CustomStat.Rankscore, CustomStat.Highscore.Score
                , CustomData["LastLevelPlayed"], CustomData["MaxLevelReached"]);

            GameMGR.StartGame();
        }
        public override void SubmitGameScore()
        {
            GameScore = new GameStats.GameScore(50, GameStats.MemoryGridFlag.CreateCustomValuesDic());
            GameScore.Score = GameMGR.Score;
            GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
            // Keeps the higher of the stored and session max level, so a weaker session never
            // lowers it.
            GameScore.BlobValues["MaxLevelReached"] = Mathf.Max(OrgScore.MaxLevelReached, GameMGR.MaxLevelReached);
            base.SubmitGameScore();
        }

    }
}
