/*
 * Drives the game-list screen. It reuses or creates the top panel, builds copies of the category
 * sprites and game entries from UIMGR, and spawns the list view, passing it the saved category and
 * two callbacks. Picking a game or pressing back slides the view out and hands the same top panel
 * to the next controller, GamePage or Home. Each category change is written to PlayerPrefs and
 * shown in the panel title.
 */
using UnityEngine;
using DralaTix;
using DralaTix.Misc;
using DralaTix.Core;
using DralaTix.UI.View;
using DralaTix.UI.View.gameList;
using DralaTix.GameMisc;
using BrainPacket.Mid;

namespace DralaTix.UI.Controller
{
    public class GameList : BaseController
    {
        public GameObject Prefab_View_GameList;

        [SerializeField][Disabled]
        private View.GameList view_GameList;

        [Disabled][SerializeField]
        private TopPanel view_TopPanel;

        /// <summary>
        /// view_TopPanel is set before the view is built because the view's Construct immediately
        /// fires OnSearchCategoryChanged, which writes the title into this panel.
        /// </summary>
        public void Construct(Direction fromDir, float tweenTime, TopPanel topPanel)
        {
            //- TopPanel: none after a game, as the game start destroyed it.
            view_TopPanel = topPanel;
            if (view_TopPanel == null)
            {
                view_TopPanel = UIMGR.Prefabs_Misc.TopPanel.InstantiateUI<TopPanel>(UIMGR.Folder_TopPanel);
                view_TopPanel.Construct(Direction.Up, tweenTime, string.Empty);
            }
            // Any top-right buttons are cleared and back is rebound, so a reused panel only reacts
            // for this screen.
            view_TopPanel.ClearTopRightButtons();
            view_TopPanel.SetButtonBackClickEvent(Click_Back);

            var gameCategorySprites = UIMGR.GameCatSprites.ConvertAll(item => new GameCategorySprite(item.GameCategory, item.Sprite));
            var gameItemInfos = UIMGR.GameItemInfos.ConvertAll(item => new GameItemInfo(item.Name, item.GameEnum, item.Sprite));

            view_GameList = Prefab_View_GameList.InstantiateUI<View.GameList>(UIMGR.Folder_Mid);
            view_GameList.Construct(fromDir, tweenTime, LoadSearchCategory(), gameCategorySprites, gameItemInfos, Click_Game, OnSearchCategoryChanged);
            UIMGR.SetBGColor(view_GameList.Color_BG);
        }

        private GameCategory LoadSearchCategory()
        {
            // Reads the last chosen category. When nothing is stored yet, the list opens on
            // Memory.
            return (GameCategory)PlayerPrefs.GetInt("core_gameList_searchcategory", (int)GameCategory.Memory);
        }
        private void SaveSearchCategories(GameCategory searchCategory)
        {
            PlayerPrefs.SetInt("core_gameList_searchcategory", (int)searchCategory);
        }

        private void Click_Game(GameEnum gameEnum)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            view_GameList.Destruct(Direction.Left, 0.5f);

            var gamePage = UIMGR.SetCreateNewController<GamePage>(PrefabControls.GamePage);
            // The same top panel goes on to GamePage, so it stays on screen across the switch.
            gamePage.Construct(view_TopPanel, Direction.Right, 0.5f, gameEnum);
        }
        private void Click_Back()
        {
            CoreManager.Inst.SoundMGR.PlaySound(CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            view_GameList.Destruct(Direction.Right, 0.5f);
            var home = UIMGR.SetCreateNewController<Home>(PrefabControls.Home);
            home.Construct(Direction.Left, view_TopPanel);
        }

        private void OnSearchCategoryChanged(BrainPacket.Mid.GameCategory gameCat)
        {
            // Saves the view's CurSearchCategory, which SetNewSearchCategories updates before
            // firing this callback, so it equals gameCat here.
            SaveSearchCategories(view_GameList.CurSearchCategory);
            // The title joins a fixed label and the category name with a bar. For example, the
            // non-Chinese branch gives "GameList|Memory", using the enum's name.
            view_TopPanel.SetTitle(IsChinese ? "遊戲列表|" + ChineseMisc.GetCategoryName(gameCat) : "GameList|" + gameCat);
        }
    }
}
