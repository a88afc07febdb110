/*
 * Shared head manager for the shape and spatial card games. GameEnum picks which stats dictionary
 * the GameScore is built with at start, GetCardCount tells GameManager how many card types exist,
 * and SubmitGameScore only fills in the score before the base class submits.
 */
using DralaTix.GameMisc;
using DralaTix.GameStats;
using System;
using UnityEngine;

namespace DralaTix.Game.ShapeProcess
{
    public class HeadManager : BaseHeadManager
    {
        public GameManager GameMGR;

        public GameObject Prefab_ShapeCard;
        public GameObject Prefab_SpatialCard;
        public Sprite[] Sprite_Shapes;
        /// <summary>
        /// ShapeCard indexes this in parallel with Sprite_Shapes, so it needs at least as many
        /// entries.
        /// </summary>
        public Color[] Sprite_Colors;

        public int GetCardCount(GameType gameType)
        {
            switch (gameType)
            {
                case GameType.Shapes:
                    return this.Sprite_Shapes.Length;
                case GameType.SpatialTable:
                    // Spatial cards use a fixed three types, so SpatialCard's DotRects must have
                    // at least three entries.
                    return 3;
                default:
                    throw new ArgumentException("No other cardtypes");
            }
        }

        protected override void StartGame()
        {
            if (this.GameEnum == BrainPacket.Mid.GameEnum.ShapeProcess)
            {
                this.GameScore = new GameScore(GameManager.ScoreIncrement, DralaTix.GameStats.ShapeProcess.CreateCustomValuesDic());
            }
            else
            {
                this.GameScore = new GameScore(GameManager.ScoreIncrement, SpatialProcess.CreateCustomValuesDic());
            }

            this.GameMGR.StartGame();
        }

        public override void SubmitGameScore()
        {
            this.GameScore.Score = this.GameMGR.Score;

            base.SubmitGameScore();
        }
    }
}
