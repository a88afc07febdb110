/*
 * Links the WeightScaler game to the shared stat store. StartGame snapshots the stored rank score,
 * highscore, last level played and highest level reached into OrgScore, then calls
 * GameManager.StartGame, which reads that snapshot. When the session ends, SubmitGameScore copies
 * the final score, level and MaxLevelReached into the blob values and lets the base class submit
 * them.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using UnityEngine;
namespace DralaTix.Game.WeightScaler {
	public class HeadManager : BaseHeadManager {
		public GameManager GameMGR;
		public GameStat OrgScore;

		protected override void StartGame() {
			GameStats.WeightScaler gameStat = (GameStats.WeightScaler)Core.CoreManager.Inst.GameStatMGR.GameStats[BrainPacket.Mid.GameEnum.WeightScaler];
			OrgScore = new GameStat(gameStat.Rankscore, gameStat.Highscore.Score, gameStat.CustomGameData["LastLevelPlayed"], gameStat.CustomGameData["MaxLevelReached"]);
			GameMGR.StartGame();
		}

		public override void SubmitGameScore() {
			GameScore = new GameStats.GameScore(50, GameStats.WeightScaler.CreateCustomValuesDic());
			GameScore.Score = GameMGR.Score;
			GameScore.BlobValues["LastLevelPlayed"] = GameMGR.Level;
			GameScore.BlobValues["MaxLevelReached"] = GameMGR.MaxLevelReached;

			base.SubmitGameScore();
		}

		/// <summary>
		/// Holds the values read at start; the constructor's int arguments are converted to
		/// IntSecure on assignment.
		/// </summary>
		public class GameStat {
			public IntSecure RankScore;
			public IntSecure Highscore;
			public IntSecure LastLevelPlayed;
			public IntSecure MaxLevelReached;

			public GameStat(int rankScore, int highscore, int lastLevelPlayed, int maxLevelReached) {
				RankScore = rankScore;
				Highscore = highscore;
				LastLevelPlayed = lastLevelPlayed;
				MaxLevelReached = maxLevelReached;
			}
		}
	}
}
