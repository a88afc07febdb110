/*
 * Connects the coin game to the shared head manager: on start it loads the stored CoinTrade stats,
 * including LastLevelPlayed and MaxLevelReached from the custom data, into OrgScore and starts
 * GameManager, which sets the starting level from them. On submit it sends the current score and
 * writes the level and highest level back.
 */
using UnityEngine;
using DralaTix.Core;
using DralaTix.GameStats;
using DralaTix.Misc;
using DralaTix.GameMisc;

namespace DralaTix.Game.CoinTrade {
	public class HeadManager : BaseHeadManager {

		public GameManager GameMGR;
		public GameStatScore OrgScore; 

		protected override void StartGame ()
		{
			var gameStat = CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.CoinTrade] as DralaTix.GameStats.CoinTrade;
			OrgScore = new GameStatScore ((int)gameStat.Rankscore, gameStat.Highscore.Score,
				gameStat.CustomGameData["LastLevelPlayed"],
				gameStat.CustomGameData["MaxLevelReached"]);
			GameMGR.StartGame ();
		}

		public override void SubmitGameScore ()
		{
			// The key names here must match the ones StartGame reads, so the next session gets
			// back what this one saved.
			GameScore = new GameScore (50, DralaTix.GameStats.CoinTrade.CreateCustomValuesDic());
			GameScore.Score = GameMGR.Score;
			GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
			GameScore.BlobValues["MaxLevelReached"] = GameMGR.MaxLevelReached;
			base.SubmitGameScore ();
		}

		/// <summary>
		/// Snapshot of the stored stats taken at start; GameManager reads the level fields from it.
		/// </summary>
		public class GameStatScore {
			public IntSecure RankScore;
			public IntSecure Highscore;
			public IntSecure LastLevelPlayed;
			public IntSecure MaxLevelReached;

			public GameStatScore(int rankScore, int highscore, int lastLevelPlayed, int maxLevelReached)
			{
				RankScore = rankScore;
				Highscore = highscore;
				LastLevelPlayed = lastLevelPlayed;
				MaxLevelReached = maxLevelReached;
			}
		}
	}
}
