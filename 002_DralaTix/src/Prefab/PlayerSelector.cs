/*
 * Shows a paged list of players and reports which one is picked. Construct stores the player list
 * and the callbacks, and Show builds page 0 on first use. ShowPage recreates one page of
 * PlayerItem objects, in one column in portrait or two in landscape, and requests their portraits.
 * Update copies the current portrait sprites onto the items every frame. Picking an item and
 * cancelling both go through Hide, which fires the cancel callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab.playerSelector;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Prefab
{
    public class PlayerSelector : MonoBehaviour
    {
        public enum _ScreenOrientation
        {
            Portrait,
            Landscape
        }

        [Serializable]
        public class _Ref
        {
            public RectTransform Content;
            public RectTransform ListLeft;
            public RectTransform ListRight;
            public GameObject Prefab_FriendItem;
            public ShowHide ShowHide;
            public Button Button_NextPage;
            public Button Button_PrevPage;
            public TMPro.TextMeshProUGUI Text_SmallMessage;
            public Image Image_Bounds;
            public Sprite Sprite_DefaultPortrait;
        }

        public _Ref Ref;

        private Action del_onClickCancel;
        private Action<int> del_loadPlayerPortrait;
        Func<int, Sprite> del_tryGetPlayerPortrait;
        private Action<int> del_clickPlayerSelect;

        public int ItemHeight;
        public int ItemCountPerPage;
        /// <summary>
        /// Makes only the first Show build page 0; later Show calls reopen whatever page was last
        /// displayed.
        /// </summary>
        public bool firstTimeShow = true;

        int curShowingPage;
        public _ScreenOrientation ScreenOrientation;

        int PageCount
        {
            get
            {
                // Rounds up so a partial page counts: 7 players at 3 per page gives 3 pages.
                return Mathf.CeilToInt((float)PlayerInfos.Count / ItemCountPerPage);
            }
        }

        public List<PlayerItem> CurWatchingFriendItems;
        public List<PlayerInfo> PlayerInfos;

        public void Construct(List<PlayerInfo> playerInfos, Action del_onClickCancel, Action<int> del_loadPlayerPortrait, Action<int> del_clickPlayerSelect,
            Func<int, Sprite> del_tryGetPlayerPortrait)
        {
            this.PlayerInfos = playerInfos;
            this.del_loadPlayerPortrait = del_loadPlayerPortrait;
            this.del_clickPlayerSelect = del_clickPlayerSelect;
            this.del_tryGetPlayerPortrait = del_tryGetPlayerPortrait;
            this.del_onClickCancel = del_onClickCancel;

            // The message depends on the language flag and on whether there are any players at
            // all.
            if (this.PlayerInfos.Count == 0)
            {
                Ref.Text_SmallMessage.text = CoreManager.Inst.IsChineseVersion ? "你的朋友不玩這個遊戲" : "Non of your friends are playing this game";
            }
            else
            {
                Ref.Text_SmallMessage.text = CoreManager.Inst.IsChineseVersion ? "朋友誰在玩這個遊戲" : "Friends who are playing this game";
            }

            // On a fresh instance curShowingPage is 0 here, so the previous button starts
            // disabled.
            UpdateButtonPageInteractables();
        }

        public void Show()
        {
            if (firstTimeShow)
            {
                ShowPage(0);
                firstTimeShow = false;
            }

            Ref.ShowHide.Show();
            UpdateButtonPageInteractables();
        }

        public void Hide()
        {
            // The cancel callback is optional; in this class it also fires on a pick, because
            // Click_FriendItem calls Hide before the select callback.
            if (del_onClickCancel != null)
            {
                del_onClickCancel();
            }

            Ref.ShowHide.Hide();
        }

        protected virtual void ShowPage(int page)
        {
            curShowingPage = page;

            // Old items are destroyed before new ones are built, so CurWatchingFriendItems only
            // ever holds the current page.
            for (int i = 0; i < CurWatchingFriendItems.Count; i++)
            {
                Destroy(CurWatchingFriendItems[i].gameObject);
            }

            CurWatchingFriendItems.Clear();

            UpdateButtonPageInteractables();

            int startIndex = page * ItemCountPerPage;
            // Page 2 of 7 players at 3 per page starts at index 6 and holds 7 - 6 = 1 item; full
            // pages are clamped to ItemCountPerPage.
            int count = PlayerInfos.Count - startIndex;

            if (count > ItemCountPerPage)
            {
                count = ItemCountPerPage;
            }

            for (int i = 0; i < count; i++)
            {
                int index = startIndex + i;
                PlayerInfo playerInfo = PlayerInfos[index];
                RectTransform parentRectT;

                if (ScreenOrientation == _ScreenOrientation.Portrait)
                {
                    parentRectT = Ref.ListLeft;
                }
                else
                {
                    // In landscape items alternate columns, even slots left and odd slots right,
                    // so 5 items put 0, 2, 4 left and 1, 3 right.
                    parentRectT = (i % 2 == 0) ? Ref.ListLeft : Ref.ListRight;
                }

                PlayerItem friendItem = Ref.Prefab_FriendItem.InstantiateUI<PlayerItem>(parentRectT);
                // The stored index is the position in PlayerInfos, not on the page, so the click
                // and portrait callbacks can look players up directly.
                friendItem.Construct(playerInfo.Name, playerInfo.Portrait, index, Click_FriendItem);
                CurWatchingFriendItems.Add(friendItem);
            }

            foreach (PlayerItem item in CurWatchingFriendItems)
            {
                // Portrait loading is requested only after every item of the page exists.
                del_loadPlayerPortrait(item.Index);
            }

            if (ScreenOrientation == _ScreenOrientation.Portrait)
            {
                Ref.Content.SetHeight(ItemHeight * CurWatchingFriendItems.Count);
            }
            else
            {
                // Height counts rows of two: 5 items make 3 rows.
                Ref.Content.SetHeight(ItemHeight * Mathf.CeilToInt(CurWatchingFriendItems.Count / 2f));

                if (CurWatchingFriendItems.Count % 2 == 1)
                {
                    // With an odd count the right column has one row fewer: 2 rows for 5 items.
                    Ref.ListRight.SetHeight(ItemHeight * (Mathf.CeilToInt(CurWatchingFriendItems.Count / 2f) - 1));
                }
                else
                {
                    Ref.ListRight.SetOffsetBot(0);
                }
            }

            Ref.Content.SetPosYAnchor(0);
        }

        public void Click_ChangePage(bool nextPage)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
            if (nextPage)
            {
                // No bounds check here; UpdateButtonPageInteractables disables the page buttons at
                // the first and last page.
                ShowPage(curShowingPage + 1);
            }
            else
            {
                ShowPage(curShowingPage - 1);
            }
        }

        public void Click_Cancel()
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
            Hide();
        }

        void UpdateButtonPageInteractables()
        {
            if (curShowingPage == 0)
            {
                Ref.Button_PrevPage.interactable = false;
            }
            else
            {
                Ref.Button_PrevPage.interactable = true;
            }

            if (PlayerInfos.Count == 0)
            {
                Ref.Button_NextPage.interactable = false;
            }
            else
            {
                // Next is disabled on the last page, which is page 2 when 7 players at 3 per page
                // make 3 pages.
                if (curShowingPage == PageCount - 1)
                {
                    Ref.Button_NextPage.interactable = false;
                }
                else
                {
                    Ref.Button_NextPage.interactable = true;
                }
            }
        }

        protected virtual void Click_FriendItem(int index)
        {
            Hide();
            del_clickPlayerSelect(index);
        }

        public void OnOrientationChange(string orientation)
        {
            // Any value other than "Portrait" is treated as landscape, and the current page is
            // then rebuilt for the new layout.
            if (orientation == "Portrait")
            {
                ScreenOrientation = _ScreenOrientation.Portrait;
                Ref.Image_Bounds.gameObject.SetActive(false);
            }
            else
            {
                ScreenOrientation = _ScreenOrientation.Landscape;
                Ref.Image_Bounds.gameObject.SetActive(true);
            }

            ShowPage(curShowingPage);
        }

        void Update()
        {
            foreach (PlayerItem item in CurWatchingFriendItems)
            {
                // Overwrites the portrait every frame with the delegate's result, so sprites that
                // load later show up without a rebuild. This result wins over the portrait given
                // to PlayerItem.Construct.
                item.Image_Portrait.sprite = del_tryGetPlayerPortrait(item.Index);
            }
        }
    }
}
