/*
 * Shows a player's overall and per-category percentages as animated bars, either online with a
 * selectable friend list or offline with player switching turned off. Online, it copies the player
 * list, shows the first entry (the current user) and asks the caller-supplied searchPlayerStats
 * for that player's numbers. Choosing another friend resets the bars, shows the loading state and
 * asks again. Every answer comes back through Callback_SetStats, which drops it unless its ID
 * still matches CurFacebookID; Offline_SetStats then fills the bars or shows the error panel.
 * Offline, the caller pushes numbers straight into Offline_SetStats.
 */
using DralaTix;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab;
using DralaTix.UI.View.categoryStatistics;
using BrainPacket.Mid;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using playerSelector = DralaTix.Prefab.playerSelector;

namespace DralaTix.UI.View
{
    public class CategoryStatistics : MonoBehaviour
    {
        public RectTransform RectT;
        public Button Button_ChangePlayer;
        public GameObject FolderButton_Online;
        public TextMeshProUGUI FolderButton_Offline;

        public ShowHide ShowHide_Loading;
        public ShowHide ShowHide_Error;

        public CategoryItem CategoryItem_Overall;
        public List<CategoryItem> CategoryItems;
        private Dictionary<BrainPacket.Mid.GameCategory, CategoryItem> CategoryItemDic;
        public Color Color_BG;

        public Image Image_Portrait;
        public TextMeshProUGUI Text_Name;
        public PlayerSelector FacebookFriendList;

        public ulong CurFacebookID { get; private set; }
        private Dictionary<ulong, playerSelector.PlayerInfo> playerInfosDic;
        public playerSelector.PlayerInfo UserPlayerInfo => playerInfos[0];
        public List<playerSelector.PlayerInfo> playerInfos { get; private set; }

        private Action<ulong, Action<ulong, int, List<CategoryStats2>>> searchPlayerStats;
        /// <summary>
        /// /// <para> players.index = 0 -> currentUser; </para>
        /// <para> searchPlayerStats.ulong = facebookID; </para>
        /// <para> callback.ulong = facebookID </para>
        /// <para> callback.int = gameOverallPercent; if == -1, startError </para>
        /// <para> callback.CategoryStats2 = stat of each category </para>
        /// </summary>
        public void ConstructOnline(Direction fromDirection, float tweenTime, List<playerSelector.PlayerInfo> playerInfos, Action<ulong, Action<ulong, int, List<CategoryStats2>>> searchPlayerStats, Action<int> del_LoadPlayerPortrait, Func<int, Sprite> del_TryGetProfilePicture)
        {
            RectT.SetOuterParentPosition(fromDirection);
            RectT.Tween_MoveToMiddle(tweenTime);

            // Built so Offline_SetStats can look rows up by category. Two CategoryItems with the
            // same category make Add throw.
            CategoryItemDic = new Dictionary<GameCategory, CategoryItem>();
            foreach (var item in CategoryItems)
            {
                CategoryItemDic.Add(item.GameCategory, item);
            }

            // The caller's list is copied, so later changes to it don't shift the indices the
            // friend list reports back to SearchPlayer.
            this.playerInfos = new List<playerSelector.PlayerInfo>();
            this.playerInfos.AddRange(playerInfos);

            playerInfosDic = new Dictionary<ulong, playerSelector.PlayerInfo>();
            foreach (var item in this.playerInfos)
            {
                // Add throws if two players share a FacebookID.
                playerInfosDic.Add(item.FacebookID, item);
            }

            FacebookFriendList.Construct(this.playerInfos, null, del_LoadPlayerPortrait, SearchPlayer, del_TryGetProfilePicture);
            // A single entry means only the current user is present, so the friend list shows a
            // no-friends message.
            if (this.playerInfos.Count == 1)
            {
                FacebookFriendList.Ref.Text_SmallMessage.text = CoreManager.Inst.IsChineseVersion ? "你的朋友不玩這個遊戲" : "Non of your friends are playing this game";
            }
            FolderButton_Online.SetActiveEx(true);

            // CurFacebookID is set before the request so that the answer passes the check in
            // Callback_SetStats.
            CurFacebookID = playerInfos[0].FacebookID;

            Image_Portrait.sprite = playerInfos[0].Portrait;
            Text_Name.text = playerInfos[0].Name;

            this.searchPlayerStats = searchPlayerStats;
            this.searchPlayerStats(playerInfos[0].FacebookID, Callback_SetStats);
        }
        public void ConstructOffline(Direction fromDirection, float tweenTime)
        {
            RectT.SetOuterParentPosition(fromDirection);
            RectT.Tween_MoveToMiddle(tweenTime);

            CategoryItemDic = new Dictionary<GameCategory, CategoryItem>();
            foreach (var item in CategoryItems)
            {
                CategoryItemDic.Add(item.GameCategory, item);
            }

            FolderButton_Offline.gameObject.SetActiveEx(true);
            // Offline there is no player list, so the change-player button is disabled.
            Button_ChangePlayer.interactable = false;
        }
        public void Destruct(Direction direction, float tweenTime)
        {
            RectT.Tween_MoveToEdge(direction, tweenTime, LeanTweenType.easeOutQuad, () =>
            {
                Destroy(gameObject);
            });
        }
        public void Click_SeeFriendList()
        {
            FacebookFriendList.Show();
        }
        public void SearchPlayer(int friendInfosIndex)
        {
            // friendInfosIndex indexes playerInfos, where 0 is the current user. Picking the
            // player already shown does nothing and sends no request.
            playerSelector.PlayerInfo playerInfo = playerInfos[friendInfosIndex];
            if (CurFacebookID == playerInfo.FacebookID) { return; }

            CurFacebookID = playerInfo.FacebookID;

            // A missing portrait falls back to the default sprite.
            Image_Portrait.sprite = playerInfo.Portrait != null ? playerInfo.Portrait : CoreManager.Inst.UIMGR.Sprite_DefaultPortrait;
            Text_Name.text = playerInfo.Name;

            // Rows are cleared before the request so the previous player's numbers don't show
            // under the new name while loading.
            CategoryItem_Overall.SetToDefault();
            foreach (var item in CategoryItems)
            {
                item.SetToDefault();
            }

            ShowHide_Loading.Show();
            ShowHide_Error.Hide();
            searchPlayerStats(playerInfo.FacebookID, Callback_SetStats);
        }
        private void Callback_SetStats(ulong facebookID, int overall, List<CategoryStats2> stats)
        {
            // If the user switched players before an answer arrived, the stale answer is logged
            // and dropped. For example, after requesting player 5 and then player 7, a late answer
            // for 5 does not overwrite player 7's view.
            if (CurFacebookID != facebookID)
            {
                MyDebug.Log("Overriding Prevented. facebookID=" + facebookID + ", CurFBID=" + CurFacebookID);
                return;
            }

            Offline_SetStats(overall, stats);
        }
        /// <summary>
        /// Hides loading in every case. An overall of -1 means the request failed: only the error
        /// panel appears and the bars are left as they were. Otherwise each stat goes to the row
        /// for its category, which must exist in CategoryItemDic or the lookup throws.
        /// </summary>
        public void Offline_SetStats(int overall, List<CategoryStats2> stats)
        {
            ShowHide_Loading.Hide();
            if (overall == -1) { ShowHide_Error.Show(); return; }

            CategoryItem_Overall.SetPercent(overall);
            foreach (var item in stats)
            {
                CategoryItemDic[item.GameCategory].SetPercent(item.Percent);
            }
        }
    }
}
