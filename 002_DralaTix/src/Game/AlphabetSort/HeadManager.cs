/*
 * Connects the alphabet-sort game to the shared stats. StartGame loads the saved AlphabetSort
 * stats into OrgScore before GameManager locks the level buttons, and SubmitGameScore builds the
 * result from GameManager's score.
 */
using System.Collections.Generic;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using UnityEngine;

namespace DralaTix.Game.AlphabetSort
{
    public class HeadManager : BaseHeadManager
    {
        protected override void StartGame()
        {
            DralaTix.GameStats.AlphabetSort alphabetSort = (DralaTix.GameStats.AlphabetSort)CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.AlphabetSort];
            Dictionary<string, int> customGameData = alphabetSort.CustomGameData;
            this.OrgScore = new GameStatScore(alphabetSort.Rankscore, alphabetSort.Highscore.Score, customGameData["MaxLevelReached"]);
            this.GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            this.GameScore = new GameScore(50, DralaTix.GameStats.AlphabetSort.CreateCustomValuesDic());
            this.GameScore.BlobValues["MaxLevelReached"] = this.OrgScore.MaxLevelReached;
            this.GameScore.Score = this.GameMGR.Score;
            // The unlocked level rises only after winning every round of a non-master level, and
            // it never drops. Winning level 2 with a saved maximum of 2 stores 3, while winning
            // level 1 with a saved 3 keeps 3.
            if (!this.GameMGR.IsMasterLevel && this.GameMGR.DidWinAll)
            {
                this.GameScore.BlobValues["MaxLevelReached"] = Mathf.Max((int)this.GameMGR.Level + 1, (int)this.OrgScore.MaxLevelReached);
            }
            base.SubmitGameScore();
        }

        public GameStatScore OrgScore;

        public GameManager GameMGR;
    }
}
