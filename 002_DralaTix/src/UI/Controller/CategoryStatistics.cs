/*
 * Runs the statistics screen. Construct sets up the top panel and the view, then branches on the
 * online state. Online, it lists the logged-in player and friends, and hands the view callbacks
 * that fetch any player's percentile ranks and portraits on demand. Offline, it sends local rank
 * scores to the server once and passes the overall and per-category percentile ranks to the view.
 * An overall of -1 signals a failed request. The back button tears down the view and builds the
 * Home controller.
 */
using System;
using System.Collections.Generic;
using DralaTix.Misc;
using DralaTix.Core;
using BrainPacket;
using UnityEngine;
using DralaTix.Prefab.playerSelector;
using UnityEngine.UI;
using DralaTix.GameMisc;
using DralaTix.GameStats;

namespace DralaTix.UI.Controller {
	/// <summary>
	/// Pairs a game category with the percentile rank returned by the server, before conversion to
	/// the view's own type.
	/// </summary>
	public struct CategoryStats {
		public BrainPacket.Mid.GameCategory Category;
		public int Percent;

		public CategoryStats(BrainPacket.Mid.GameCategory gameCat, int percent) {
			this.Category = gameCat;
			this.Percent = percent;
		}
	}
	public class CategoryStatistics : BaseController {
		public GameObject Prefab_View_CategoryStatistics;

		[SerializeField]
		[Disabled]
		private View.CategoryStatistics view_CatStats;

		[SerializeField]
		[Disabled]
		private View.TopPanel view_TopPanel;
		/// <summary>
		/// Index 0 is the logged-in player and the friends follow. The list is filled only online,
		/// and the view's indexes refer to it.
		/// </summary>
		private List<PlayerInfo> playerInfos;

		public void Construct(Direction fromDir, float tweenTime, View.TopPanel topPanel) {
			this.view_TopPanel = topPanel;
			view_TopPanel.ClearTopRightButtons();
			view_TopPanel.SetButtonBackClickEvent(Click_Back);
			view_TopPanel.SetTitle("Statistics");

			this.view_CatStats = Prefab_View_CategoryStatistics.InstantiateUI<View.CategoryStatistics>(UIMGR.Folder_Mid);
			UIMGR.SetBGColor(this.view_CatStats.Color_BG);

			if (CoreManager.Inst.IsOnline) {
				var acc = CoreManager.Inst.FacebookMGR.Account;
				// First place the logged in player
				playerInfos = new List<PlayerInfo>();
				playerInfos.Add(new PlayerInfo(acc.FacebookID, acc.Name, acc.Portrait));

				// Then make the friends
				if (acc.HasPermisson_user_friends)
					foreach (var friendPair in CoreManager.Inst.FacebookMGR.Account.Friends) {
						var friend = friendPair.Value;
						// Friends start with the default portrait, and LoadPlayerPortrait fetches
						// the real one when the view asks for it.
						playerInfos.Add(new PlayerInfo(friend.ID, friend.Name, CoreManager.Inst.UIMGR.Sprite_DefaultPortrait));
					}

				this.view_CatStats.ConstructOnline(
					fromDir, tweenTime, playerInfos,
					this.Online_SearchPlayerStats, this.LoadPlayerPortrait, this.GetPlayerPortrait
				);
			}else {
				this.view_CatStats.ConstructOffline(fromDir, tweenTime);

				Offline_GetCategoryPercentileRanks(
					(overall, categoryStats) => {
						// An overall of -1 means the request failed, and the view then receives
						// null stats.
						if (overall == -1) {
							view_CatStats.Offline_SetStats(-1, null);
						}else{
							var catstats = new List<View.categoryStatistics.CategoryStats2>();
							foreach (var stat in categoryStats)
								catstats.Add(new View.categoryStatistics.CategoryStats2(stat.Category, stat.Percent));
							view_CatStats.Offline_SetStats(overall, catstats);
						}
					}
				);
			}
		}

		void Click_Back() {
			CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
			
			// Slides the view out to the right while Home is built to enter from the left.
			view_CatStats.Destruct(Direction.Right, 0.5f);

			UIMGR.SetCreateNewController<Home>(PrefabControls.Home)
				.Construct(Direction.Left, view_TopPanel);
		}

		/// <summary>
		/// Converts the results to the view's type and passes facebookID back, so the view can
		/// match each answer to the player it asked for.
		/// </summary>
		void Online_SearchPlayerStats(ulong facebookID, Action<ulong, int, List<View.categoryStatistics.CategoryStats2>> callback) {
			Online_GetCategoryPercentileRanksByID(facebookID, 
				(overall, catStats) => {
					var catStatsList = new List<View.categoryStatistics.CategoryStats2>();
					foreach (var catStat in catStats) {
						catStatsList.Add(new View.categoryStatistics.CategoryStats2(catStat.Category, catStat.Percent));
					}
					callback.Invoke(facebookID, overall, catStatsList);
				});
		}

		void Offline_GetCategoryPercentileRanks(Action<int/*overall*/,List<CategoryStats>/*category*/> callback) {
			var rankscores = new Dictionary<BrainPacket.Mid.GameEnum, int>();
			foreach (var game in CoreManager.Inst.GameStatMGR.GameStats) {
				// Rank scores are truncated to int before they are sent.
				rankscores.Add(game.Key, (int)game.Value.Rankscore);
			}
			// Sends the rank score of every locally recorded game and receives percentile ranks
			// computed from those scores, without an account ID.
			NetManager.TotalCategory.GetPercentileRanksByScores(
				rankscores,
				catPRanks => {
					if (catPRanks.HasError()) {
						MyDebug.LogError(catPRanks.GetErrorString());
						callback.Invoke(-1, null);
					}else{
						var stats = new List<CategoryStats>();
						foreach (var pair in catPRanks.GameCat_PercentileRanks) {
							stats.Add(new CategoryStats(pair.Key, pair.Value.PercentileRank));
						}
						callback.Invoke((int)catPRanks.Total.PercentileRank, stats);
					}
				}
			);
		}

		void Online_GetCategoryPercentileRanksByID(ulong facebookID, Action<int/*overall*/, List<CategoryStats>/*catstats*/> callback) {
			NetManager.TotalCategory.GetPercentileRanks(
				new BrainPacket.ToServer.TotalCategory.GetPercentileRanks(facebookID), 
				catPRanks => {
					var stats = new List<CategoryStats>();
					if (catPRanks.HasError()) {
						MyDebug.LogError(catPRanks.GetErrorString());
						// Unlike the offline path, a failure here passes an empty list rather than
						// null.
						callback.Invoke(-1, stats);
						return;
					}
					foreach (var pair in catPRanks.GameCat_PercentileRanks) {
						stats.Add(new CategoryStats(pair.Key, pair.Value.PercentileRank));
					}
					callback.Invoke((int)catPRanks.Total.PercentileRank, stats);
				}
			);
		}

		/// <summary>
		/// Valid only after the online branch has filled playerInfos.
		/// </summary>
		Sprite GetPlayerPortrait(int index) {
			return playerInfos[index].Portrait;
		}
		public void LoadPlayerPortrait(int index) {
			// The Chinese version skips the Facebook image load and keeps the default portrait.
			if (CoreManager.Inst.IsChineseVersion) return;

			var friendInfo = this.playerInfos[index];
			
			// The callback stores the loaded sprite in the Portrait of the entry read from
			// playerInfos. The ID it passes back is ignored.
			CoreManager.Inst.FacebookMGR.LoadFacebookProfileImage(friendInfo.FacebookID, (fbID, sprite) => friendInfo.Portrait = sprite);
		}
	}
}
