/*
 * Drives the per-game detail page. Construct reuses the given top panel (clears its right buttons,
 * rewires Back, sets a title by language) and builds the page view from the prefab. It finds the
 * matching GameDescription and fills the view with rankscore, highscore, description, category
 * sprite and score history. A game never played shows a percentile of -1; otherwise a server
 * request fetches it. The reply is applied only while the controller is not dead and gameEnum
 * still matches. Play marks the controller dead and loads the game. Statistics and Back pass the
 * same top panel on to a new controller.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.UI.Controller.gamePage;
using DralaTix.UI.View;
using BrainPacket.ToClient.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using Page = DralaTix.UI.View.GamePage;

namespace DralaTix.UI.Controller
{
    public class GamePage : BaseController
    {
        #region Variable

        /// <summary>
        /// Prefab that Construct instantiates as the page view under UIMGR.Folder_Mid.
        /// </summary>
        public GameObject Prefab_View_GameOver;

        [SerializeField]
        private BrainPacket.Mid.GameEnum gameEnum;

        [SerializeField]
        [Misc.Disabled]
        private Page view_GamePage;

        [SerializeField]
        [Misc.Disabled]
        private TopPanel view_TopPanel;

        /// <summary>
        /// Must hold an entry for every game this page can show; Construct picks one by GameEnum.
        /// </summary>
        public List<GameDescription> GameDescriptions;

        #endregion

        #region Public Methods

        public void Construct(View.TopPanel topPanel, Misc.Direction fromDir, float tweenTime, BrainPacket.Mid.GameEnum gameEnum)
        {
            this.gameEnum = gameEnum;

            view_TopPanel = topPanel;
            view_TopPanel.ClearTopRightButtons();
            view_TopPanel.SetButtonBackClickEvent(Click_Back);
            // In Chinese the title is the game's localized name; otherwise it is the enum's
            // identifier.
            view_TopPanel.SetTitle(IsChinese ? gameEnum.GetGameName() : gameEnum.ToString());
            GameStats.BaseGame gameStat = Core.CoreManager.Inst.GameStatMGR.GameStats[gameEnum];
            view_GamePage = Prefab_View_GameOver.InstantiateUI<Page>(UIMGR.Folder_Mid);
            // List.Find returns null when no entry matches, and the next call reads from the
            // result, so a missing entry fails there.
            GameDescription currentDescription = GameDescriptions.Find((GameDescription gameDescription) => { return gameDescription.GameEnum == gameEnum ? true : false; });

            // Rankscore is cast to int, dropping any fraction before display.
            view_GamePage.Construct(fromDir, tweenTime, (int)gameStat.Rankscore, gameStat.Highscore.Score,
                IsChinese ? currentDescription.DescriptionChinese : currentDescription.Description,
                UIMGR.GetCategorySpriteFromGameEnum(gameStat.GameEnum),
                gameStat.PP_History_Get(),
                Click_Play, Click_Statistics);

            UIMGR.SetBGColor(view_GamePage.Color_BG);
            if (!gameStat.HavePlayedBefore())
            {
                UnityEngine.MyDebug.Log("SetPercentileRank: -1 Never played");
                // -1 is the value PercentileRankBar renders as "--" instead of animating the bar.
                view_GamePage.SetPercentileRank(true, -1);
            }
            else
            {
                GetGamePercentileRank(gameStat.GameEnum, (_gameEnum, success, percentileRank ) =>
                {
                    // IsDead is set by Click_Play, so a reply that arrives after the player has
                    // left is dropped.
                    if (IsDead)
                        return;
                    MyDebug.Log("GetGamePercentileRank()\nSuccess: " + success + "\nPercentileRank: " + percentileRank) ;
                    // The reply carries the game it was asked for; a mismatch means this
                    // controller now shows another game.
                    if (this.gameEnum == _gameEnum)
                    {
                        view_GamePage.SetPercentileRank(success, percentileRank);
                    }
                });
            }
        }

        #endregion

        #region Private Methods

        private void Click_Play()
        {
            Core.CoreManager.Inst.SoundMGR.PlaySound(Core.CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            view_GamePage.DisableAllButtons();
            // Set before loading so a pending percentile reply cannot reach the view that
            // OnGameLoaded is about to destroy.
            IsDead = true;

            Core.CoreManager.Inst.LoadGame(gameEnum, OnGameLoaded);
        }

        private void Click_Statistics()
        {
            Core.CoreManager.Inst.SoundMGR.PlaySound(Core.CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            view_GamePage.DisableAllButtons();

            view_GamePage.Destruct(Misc.Direction.Left, 0.5f);
            UIMGR.SetCreateNewController<GameStatistics>(PrefabControls.GameStatistics).Construct(Misc.Direction.Right, 0.5f, gameEnum, view_TopPanel);
        }

        private void Click_Back()
        {
            Core.CoreManager.Inst.SoundMGR.PlaySound(Core.CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            view_GamePage.DisableAllButtons();
            view_GamePage.Destruct(Misc.Direction.Right, 0.5f);
            UIMGR.SetCreateNewController<GameList>(PrefabControls.GameList).Construct(Misc.Direction.Left, 0.5f, view_TopPanel);
        }

        private void OnGameLoaded()
        {
            Core.CoreManager.Inst.AdsMGR.HideAdMobBanner();
            UIMGR.LoadingScreen.Hide();

            
            UIMGR.Background.Tween_MoveToEdge(Misc.Direction.Left, 0.5f);
            view_GamePage.Destruct(Misc.Direction.Left, 0.5f);
            view_TopPanel.Destruct(Misc.Direction.Up, 0.5f);

            // The 0.5 s delay matches the slide-out tweens, so the canvas turns off after they
            // finish.
            Core.CoreManager.Inst.StartThreadSafeFunction(0.5f, () => {
                UIMGR.RectT_Canvas.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Reports either (gameEnum, true, server rank cast to int) or, on an error packet,
        /// (gameEnum, false, 0) after logging the error text.
        /// </summary>
        private void GetGamePercentileRank(BrainPacket.Mid.GameEnum gameEnum, Action<BrainPacket.Mid.GameEnum, bool, int> callback)
        {
            GameStats.BaseGame gameStat = Core.CoreManager.Inst.GameStatMGR.GameStats[gameEnum];
            UnityEngine.MyDebug.Log("BrainNet.Game.GetPercentileRank()");
            Core.NetManager.Game.GetPercentileRank((int)gameStat.Rankscore, gameEnum, (GetPercentileRank rPacket) =>
            {
                if (rPacket.HasError())
                {
                    UnityEngine.MyDebug.LogError(rPacket.GetErrorString());
                    callback(gameEnum, false, 0);
                }
                else
                {
                    callback(gameEnum, true, (int)rPacket.PercentileRank);
                }
            });
        }
        #endregion
    }
}
