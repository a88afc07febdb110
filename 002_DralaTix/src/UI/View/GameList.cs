/*
 * Scrolling grid of games for one category that creates its item objects lazily.
 * SetNewSearchCategories filters GameItemInfos to the chosen category, sorts them by name, throws
 * away the loaded items and starts over at the top. Update then adds items as scrolling brings
 * more rows into view, removing none until the category changes. Coro_UpdatePositionAndSize picks
 * two or three columns from the screen's shape, sizes the cells and the content folder, and tweens
 * the scroll back to the top; it reruns when the rect's size changes. GameCategorySpritesDic stays
 * null until Construct, and Update and the layout coroutine use that as a not-yet-built guard.
 */
using DralaTix;
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.UI.View.gameList;
using BrainPacket.Mid;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.UI.View
{
    [ExecuteInEditMode]
    public class GameList : UIBehaviour
    {
        public List<GameCategorySprite> GameCategorySprites;
        public Dictionary<GameCategory, GameCategorySprite> GameCategorySpritesDic;
        public List<GameItemInfo> GameItemInfos;

        public List<GameItem> LoadedGameItems = new List<GameItem>();
        public RectTransform RectT;
        public SearchPanel SearchPanel;
        public ScrollRect ScrollRect;
        public RectTransform GameItemFolder;
        public RectTransform Folder_Mid;
        public GridLayoutGroup GridLayoutGroup;
        public int ItemHeight;
        public GameObject Prefab_GameItem;
        public GameObject Prefab_Image;

        public GameCategory CurSearchCategory;

        public Color Color_BG;

        /// <summary>
        /// Cleared by Destruct so item clicks during the exit tween are ignored.
        /// </summary>
        [Disabled] private bool AreButtonsInteractable = true;

        /// <summary>
        /// When this GameList opens, it needs the searchApplyingGameItems initialized and set searchCategory
        /// </summary>
        public void Construct(
            Direction fromDir, float tweenTime, GameCategory searchCategory,
            List<GameCategorySprite> gameCategorySprites, List<GameItemInfo> gameItemInfos,
            Action<GameEnum> click_Game, Action<GameCategory> onSearchCategoryChanged)
        {
            // Stored first because SetNewSearchCategories below invokes it at once.
            this.onSearchCategoryChanged = onSearchCategoryChanged;

            SearchPanel.Construct(searchCategory);

            GameCategorySpritesDic = new Dictionary<GameCategory, GameCategorySprite>();
            foreach (var item in gameCategorySprites)
            {
                GameCategorySpritesDic.Add(item.GameCategory, item);
            }
            GameItemInfos = gameItemInfos;

            RectT.SetOuterParentPosition(fromDir);
            RectT.Tween_MoveToMiddle(tweenTime);

            SetNewSearchCategories(searchCategory);
            // Items built above call Click_Game, which reads onClick_Game only when tapped, so
            // setting it last is enough.
            onClick_Game = click_Game;
        }
        public void Destruct(Direction toDir, float tweenTime)
        {
            AreButtonsInteractable = false;
            RectT.Tween_MoveToEdge(toDir, tweenTime, LeanTweenType.easeOutQuad, () =>
            {
                Destroy(gameObject);
            });
        }

        public void SetNewSearchCategories(GameCategory searchCategory)
        {
            // CurSearchCategory is set before the callback so a listener reading it sees the new
            // value.
            CurSearchCategory = searchCategory;
            onSearchCategoryChanged(CurSearchCategory);
            TotalSearchApplyingGameItemInfos.Clear();
            foreach (var item in GameItemInfos)
            {
                if (BrainPacket.Mid.Misc.GetGameCategoryByGame(item.GameEnum) == searchCategory)
                {
                    TotalSearchApplyingGameItemInfos.Add(item);
                }
            }
            // Sorts in ordinal order by UTF-16 code, with a shorter name first when it is a prefix
            // of the other. For example, "Match" comes before "Match3", and "Zebra" before "apple"
            // since 'Z' (90) < 'a' (97).
            TotalSearchApplyingGameItemInfos.Sort((itemA, itemB) =>
            {
                int min = Mathf.Min(itemA.Name.Length, itemB.Name.Length);
                for (int i = 0; i < min; i++)
                {
                    if (itemA.Name[i] < itemB.Name[i]) { return -1; }
                    else if (itemA.Name[i] > itemB.Name[i]) { return 1; }
                }
                if (itemA.Name.Length < itemB.Name.Length) { return -1; }
                else if (itemA.Name.Length > itemB.Name.Length) { return 1; }
                else { return 0; }
            });

            // Items of the old category are destroyed. Update_CreateGameItems only appends from
            // LoadedGameItems.Count, so the list must be empty before it refills.
            foreach (var item in LoadedGameItems)
            {
                item.Destruct();
            }
            LoadedGameItems.Clear();

            ScrollRect.StopMovement();
            // Builds the first screenful as if scrolled to the top, matching the tween back to 0
            // that the layout coroutine starts.
            Update_CreateGameItems(0);

            // Restarts the layout coroutine rather than running a second copy alongside one
            // already waiting.
            StopAllCoroutines();
            StartCoroutine(Coro_UpdatePositionAndSize());
        }


        private IEnumerator Coro_UpdatePositionAndSize()
        {
            // Nothing to lay out before Construct has built the dictionary.
            if (GameCategorySpritesDic == null) { yield break; }

            RectTransform rectTGrid = GridLayoutGroup.GetComponent<RectTransform>();
            float width;
            // Landscape uses three columns, portrait two. For example, 7 matching games in
            // portrait give ceil(7 / 2) = 4 rows, so the folder is 4 × ItemHeight tall and each
            // cell is half the view's width.
            if (Screen.width > Screen.height)
            {
                width = (RectT.rect.width) / 3;
                GameItemFolder.SetHeight(Mathf.CeilToInt(TotalItemTargetCount / 3f) * ItemHeight);
            }
            else
            {
                width = (RectT.rect.width) / 2;
                GameItemFolder.SetHeight(Mathf.CeilToInt(TotalItemTargetCount / 2f) * ItemHeight);
            }

            GridLayoutGroup.cellSize = new Vector2(width, ItemHeight);
            // Tweens the folder's anchored Y from where it is to 0 over 0.25 s, which scrolls back
            // to the top.
            LeanTween.value(rectTGrid.gameObject, (float posY) =>
            {
                GameItemFolder.SetPosYAnchor(posY);
            }, GameItemFolder.anchoredPosition.y, 0, 0.25f).setEase(LeanTweenType.easeOutQuad);

            // Update is off during the tween, so no items are created from the in-between
            // positions; it comes back on after the same 0.25 s.
            enabled = false;
            yield return new WaitForSeconds(0.25f);
            enabled = true;
        }

        private int GetWatchableItemCount(float gridLayoutPosY)
        {
            // Computes rows needed as ceil((visible height + scroll offset) / ItemHeight), then
            // multiplies by the column count. For example, height 1000, offset 250 and ItemHeight
            // 300 give ceil(1250 / 300) = 5 rows, or 10 items in portrait.
            float folderMaxSize = Folder_Mid.rect.height;
            int itemLoaderNumber = Mathf.CeilToInt((folderMaxSize + gridLayoutPosY) / ItemHeight);
            if (Screen.width > Screen.height) { return itemLoaderNumber * 3; }
            return itemLoaderNumber * 2;
        }

        /// <summary>
        /// Counts entries of the current category straight from GameItemInfos. This sets the folder
        /// height, while the sorted list decides which items get built.
        /// </summary>
        public int TotalItemTargetCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < GameItemInfos.Count; i++)
                {
                    GameItemInfo gameItemInfo = this.GameItemInfos[i];
                    if (gameItemInfo.GameEnum.GetGameCategoryByGame() == CurSearchCategory)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        private Action<BrainPacket.Mid.GameEnum> onClick_Game;
        private Action<GameCategory> onSearchCategoryChanged;

        private List<GameItemInfo> TotalSearchApplyingGameItemInfos = new List<GameItemInfo>();
        public void Click_Game(GameEnum gameEnum)
        {
            if (AreButtonsInteractable == false) { return; }

            onClick_Game.Invoke(gameEnum);
        }

        private void Update()
        {
            if (GameCategorySpritesDic == null) { return; }
            // Have to make this in Update() otherwise mobile touch system that move ScrollRect could not update item.
            Update_CreateGameItems();
        }
        public void Update_CreateGameItems()
        {
            Update_CreateGameItems(GameItemFolder.anchoredPosition.y);
        }
        public void Update_CreateGameItems(float gameItemFolderPosY)
        {
            int watchableCount = GetWatchableItemCount(gameItemFolderPosY);
            // Only adds items from the first unloaded index up to the smaller of the matching
            // count and the visible count, so scrolling back up creates nothing.
            for (int i = LoadedGameItems.Count; i < Mathf.Min(TotalSearchApplyingGameItemInfos.Count, watchableCount); i++)
            {
                GameItem gameItem = GameObjectExt.InstantiateUI<GameItem>(Prefab_GameItem, GameItemFolder);
                GameItemInfo gameItemInfo = TotalSearchApplyingGameItemInfos[i];

                // The Chinese build shows a localized name from ChineseMisc instead of the stored
                // Name.
                if (CoreManager.Inst.IsChineseVersion == false)
                {
                    gameItem.Construct(this, gameItemInfo.Name, gameItemInfo.GameEnum, gameItemInfo.Sprite, Click_Game);
                }
                else
                {
                    gameItem.Construct(this, ChineseMisc.GetGameName(gameItemInfo.GameEnum),
                        gameItemInfo.GameEnum, gameItemInfo.Sprite, Click_Game);
                }

                LoadedGameItems.Add(gameItem);
            }
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // Unity can't start a coroutine on an inactive object, so size changes while hidden
            // are skipped.
            if (!gameObject.activeInHierarchy) { return; }

            StopAllCoroutines();
            StartCoroutine(Coro_UpdatePositionAndSize());
        }
    }
}
