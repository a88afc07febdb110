/*
 * Links this game's round logic to the shared stat system. At start it copies the saved CubeMapper
 * stats into OrgScore before GameManager.StartGame reads them. At the end it packages the final
 * score and a hard-mode flag for the base class to submit.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using BrainPacket.Mid;
using UnityEngine;

namespace DralaTix.Game.CubeMapper
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;

        public GameStatScore OrgScore;
        public Camera Camera_3DLayer;
        public Camera Camera_FGLayer;

        protected override void StartGame()
        {
            DralaTix.GameStats.CubeMapper rawScore = (DralaTix.GameStats.CubeMapper) CoreManager.Inst.GameStatMGR.GameStats[GameEnum.CubeMapper];
            OrgScore = new GameStatScore((int)rawScore.Rankscore, rawScore.Highscore.Score, rawScore.CustomGameData["HardModeUnlocked"]);
            GameMGR.StartGame();

        }
        public override void SubmitGameScore()
        {
            GameScore = new GameScore(50, DralaTix.GameStats.CubeMapper.CreateCustomValuesDic());
            GameScore.Score = GameMGR.Score;
            // Hard mode is unlocked when a game ends with more than 1400 points; once unlocked,
            // the stored flag is carried forward unchanged.
            if (OrgScore.HardModeUnlocked == 0)
            {
                GameScore.BlobValues["HardModeUnlocked"] = GameMGR.Score > 1400 ? 1 : 0;
            }
            else
            {
                GameScore.BlobValues["HardModeUnlocked"] = OrgScore.HardModeUnlocked;
            }
            
            base.SubmitGameScore();
        }
    }
}
