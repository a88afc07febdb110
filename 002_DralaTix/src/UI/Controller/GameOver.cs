/*
 * Runs the end-of-game screen. Construct shows a banner ad and turns the canvas on. It keeps the
 * non-zero history scores, slides the background and a new view in from the right, and hands the
 * view three callbacks. When the view's fly-in ends, headMGR is destroyed one frame later. Update
 * polls this game's stat entry each frame until its server call is done, then passes the
 * percentile rank to the view once. Reset reloads the same game and slides everything left;
 * Continue slides the view out and builds a GameList controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DralaTix.UI.View;
using DralaTix.Misc;
using DralaTix.GameMisc;
using MyLib.ValueTypes;

namespace DralaTix.UI.Controller
{
    public class GameOver : BaseController
    {
        public GameObject Prefab_View_GameOver;

        [SerializeField]
        private BrainPacket.Mid.GameEnum gameEnum;

        [Misc.Disabled]
        [SerializeField]
        private View.GameOver view_gameOver;

        [SerializeField]
        [Misc.Disabled]
        private bool hasCallbackPercentileRank;

        /// <summary>
        /// Object passed in by the caller; it is destroyed after the view's fly-in completes.
        /// </summary>
        private GameObject headMGR;

        #region Public

        public void Construct(GameObject headMGR, BrainPacket.Mid.GameEnum gameEnum, int score, string[] notes, int rankscore, int rankscoreDiffer, ScoreDate[] scoreDates)
        {
            this.headMGR = headMGR;
            Core.CoreManager.Inst.AdsMGR.ShowAdMobBanner();
            // Reset on every Construct so Update starts polling for this game's percentile reply
            // again.
            hasCallbackPercentileRank = false;

            // Enable canvas first
            Core.CoreManager.Inst.UIMGR.RectT_Canvas.gameObject.SetActive(true);

            // Prepare prarmeter
            this.gameEnum = gameEnum;
            List<int> historyScores = new List<int>();
            List<DateTime> historyDates = new List<DateTime>();
            // Entries with a score of 0 are dropped, and both lists grow together so index i still
            // pairs a score with its date; e.g. scores {0, 500, 700} give {500, 700}.
            foreach (ScoreDate scoreDate in scoreDates)
            {
                if (scoreDate.Score != 0)
                {
                    historyScores.Add(scoreDate.Score);
                    historyDates.Add(scoreDate.Date.ToDateTime());
                }
            }

            // Move background in
            UIMGR.Background.SetOuterParentPosition(Misc.Direction.Right);
            UIMGR.Background.Tween_MoveToMiddle(0.5f);

            // Instantiate view
            this.view_gameOver = Prefab_View_GameOver.InstantiateUI<View.GameOver>(UIMGR.Folder_UIArea);
            view_gameOver.Construct(Misc.Direction.Right, 0.5f, Core.CoreManager.Inst.IsOnline,
                score, notes, rankscore, rankscoreDiffer, historyScores.ToArray(), historyDates.ToArray(),
                () =>
                {
                    // Runs as the view's OnFlyInDone callback, so headMGR outlives the fly-in
                    // tween.
                    StartCoroutine(Coro_DestroyHeadMGR());
                },
                Click_ResetGame, Click_Continue);

            // Set bg color
            UIMGR.SetBGColor(view_gameOver.Color_BG);
        }

        #endregion

        #region PrivateMethod

        private void Click_ResetGame()
        {
            Core.CoreManager.Inst.AdsMGR.HideAdMobBanner();

            Core.CoreManager.Inst.SoundMGR.PlaySound(Core.CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            view_gameOver.DisableAllButtons();

            // The slide-out waits for LoadGame's callback, so the game-over view stays on screen
            // while the game loads.
            Core.CoreManager.Inst.LoadGame(gameEnum, () =>
            {
                UIMGR.Background.Tween_MoveToEdge(Misc.Direction.Left, 0.5f,
                    onComplete: () =>
                    {
                        // The canvas is switched off only after the background has finished
                        // moving, so it does not vanish mid-tween.
                        this.UIMGR.RectT_Canvas.gameObject.SetActive(false);
                    }
                );

                view_gameOver.Destruct(Misc.Direction.Left, 0.5f);
            });
        }

        private void Click_Continue()
        {
            Core.CoreManager.Inst.SoundMGR.PlaySound(Core.CoreManager.Inst.SoundMGR.Prefabs_Click.Click);
            view_gameOver.DisableAllButtons();

            view_gameOver.Destruct(Misc.Direction.Left, 0.5f);
            // The view leaves left while the new GameList comes in from the right over the same
            // 0.5 s; passing null gives it no existing top panel.
            UIMGR.SetCreateNewController<GameList>(PrefabControls.GameList).Construct(Misc.Direction.Right, 0.5f, null);
        }

        private void Update()
        {
            // Once the reply is applied the flag stays true, so later frames skip the lookup; e.g.
            // a rank of 72 after a previous 65 is shown with a change of 7.
            if (!hasCallbackPercentileRank)
            {
                GameStats.BaseGame gameStat = Core.CoreManager.Inst.GameStatMGR.GameStats[gameEnum];
                if (gameStat.Net_CalledServerDone)
                {
                    view_gameOver.SetPercentileRank(
                        gameStat.Net_CallServerSuccess,
                        gameStat.PercentileRank, gameStat.PercentileRank - gameStat.Net_PrevPercentileRank);
                    hasCallbackPercentileRank = true;
                }
            }
        }

        private IEnumerator Coro_DestroyHeadMGR()
        {
            // Yielding null pushes the Destroy to the next frame instead of running it inside the
            // view's tween callback.
            yield return null;
            Destroy(headMGR);
        }

        #endregion
    }
}
