/*
 * Connects the arrow game to the shared head manager: on start it reads the stored ArrowPointer
 * stats into OrgScore and starts GameManager, and on submit it builds a GameScore carrying
 * GameMGR.Score before the base class submits it.
 */
using UnityEngine;
using DralaTix.Core;
using DralaTix.GameStats;
using DralaTix.GameMisc;

namespace DralaTix.Game.ArrowPointer {
	public class HeadManager : BaseHeadManager {

		public GameStatScore OrgScore; 
		public GameManager GameMGR;
		protected override void StartGame ()
		{
			var gameStat = CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.ArrowPointer] as DralaTix.GameStats.ArrowPointer;
			OrgScore = new GameStatScore((int)gameStat.Rankscore, gameStat.Highscore.Score);
			GameMGR.StartGame ();
		}

		public override void SubmitGameScore ()
		{
			// A fresh GameScore is built on each submit, so earlier values are replaced.
			GameScore = new GameScore (GameManager.ScoreIncrement, DralaTix.GameStats.ArrowPointer.CreateCustomValuesDic());
			GameScore.Score = GameMGR.Score;
			base.SubmitGameScore ();
		}
	}
}
