/*
 * Turns the single-choice player list into a multi-choice one. Clicks toggle membership in a set
 * of selected players, capped at MaxSelectionCount. The base selector's cancel path becomes the
 * done callback, which hands the set over as an array. ShowPage reapplies highlights because each
 * page change creates fresh items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DralaTix.Core;
using DralaTix.Prefab.multiPlayerSelector;
using DralaTix.Prefab.playerSelector;
using UnityEngine;

namespace DralaTix.Prefab
{
    public class MultiPlayerSelector : PlayerSelector
    {
        public int MaxSelectionCount;
        public HashSet<PlayerInfo> SelectedPlayers;

        public void Construct2(List<PlayerInfo> playerInfos, HashSet<PlayerInfo> startedSelectedPlayers, Action<PlayerInfo[]> del_onClickDone, 
            Action<int> del_loadPlayerPortrait, Func<int, Sprite> del_tryGetPlayerPortrait)
        {
            // The cancel lambda reads SelectedPlayers only when it fires, so assigning the set
            // after Construct still works; no single-select callback is passed because
            // Click_FriendItem is overridden.
            Construct(playerInfos, () =>
            {
                del_onClickDone.Invoke(this.SelectedPlayers.ToArray());
            }, del_loadPlayerPortrait, null, del_tryGetPlayerPortrait);

            // Stores the caller's set itself, not a copy.
            SelectedPlayers = startedSelectedPlayers;
        }

        protected override void Click_FriendItem(int playerInfoIndex)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
            PlayerItemSelect friendItem = null;
            int friendItemIndex = -1;

            for (int i = 0; i < CurWatchingFriendItems.Count; i++)
            {
                if (CurWatchingFriendItems[i].Index == playerInfoIndex)
                {
                    friendItemIndex = i;
                    break;
                }
            }

            if (friendItemIndex == -1)
            {
                throw new ArgumentException("Cant find the GameObject with that index...");
            }

            friendItem = (PlayerItemSelect)CurWatchingFriendItems[friendItemIndex];

            // PlayerItemSelect toggles IsSelected before forwarding the click, so this is already
            // the new state. With a cap of 2 and two players chosen, a third click finds Count 2,
            // not below 2, and reverts the highlight.
            if (friendItem.IsSelected)
            {
                if (SelectedPlayers.Count < MaxSelectionCount)
                {
                    SelectedPlayers.Add(PlayerInfos[playerInfoIndex]);
                }
                else
                {
                    friendItem.SetIsSelected(false);
                }
            }
            else
            {
                SelectedPlayers.Remove(PlayerInfos[playerInfoIndex]);
            }
        }

        private int GetPlayerInfosIndex(PlayerInfo playerInfo)
        {
            for (int i = 0; i < PlayerInfos.Count; i++)
            {
                // Matches by reference; a selected player missing from PlayerInfos throws.
                if (PlayerInfos[i] == playerInfo)
                {
                    return i;
                }
            }

            throw new ArgumentException("Couldn't find the playerInfo Index");
        }

        // Highlight the selected players when changing to a new page
        protected override void ShowPage(int page)
        {
            base.ShowPage(page);
            HashSet<int> selectedPlayerIndexs = new HashSet<int>();

            foreach (var item in SelectedPlayers)
            {
                selectedPlayerIndexs.Add(GetPlayerInfosIndex(item));
            }

            // Only turns highlights on; items not in the set keep the state they were created
            // with.
            foreach (PlayerItemSelect item in CurWatchingFriendItems)
            {
                if (selectedPlayerIndexs.Contains(item.Index))
                {
                    item.SetIsSelected(true);
                }
            }
        }

        public void ClearSelectedPlayers()
        {
            // Only empties the set; highlights of items on screen stay as they are.
            SelectedPlayers.Clear();
        }
    }
}
