/*
 * Runs the in-game pause overlay. Construct freezes game time, slides the shared background and a
 * pause view in from one side, and shows a banner ad. Resume unfreezes time, slides everything out
 * and tells the game's head manager to continue. Restart and Exit first set time back to normal,
 * then wait one frame in a coroutine, tear down the head manager's game object, and then reload
 * the same game or open the game list.
 */
using System.Collections;
using System.Collections.Generic;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.UI.View;
using BrainPacket.Mid;
using UnityEngine;
using DralaTix.Core;
using UnityEngine.UI;
using MyLib;
using TMPro;
using UnityEngine.Events;

namespace DralaTix.UI.Controller
{
    public class Pause : BaseController
    {
        public GameObject Prefab_View_Home;
        [Disabled][SerializeField]
        private BaseHeadManager headMGR;

        /// <summary>
        /// Stored so that Restart can reload the same game.
        /// </summary>
        [SerializeField]
        private GameEnum gameEnum;

        [Disabled]
        [SerializeField]
        private View.Pause view_Pause;

        public void Construct(BaseHeadManager headMGR, Direction fromDir, float tweenTime, GameEnum gameEnum)
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.BoxDoor);

            // Freezes scaled time. The background and view tweens use estimated (real) time so
            // they still animate while time is at zero.
            Time.timeScale = 0f;

            this.headMGR = headMGR;

            //Background
            UIMGR.RectT_Canvas.gameObject.SetActive(true);
            // Parks the background off-screen to the left so it can tween to the middle.
            UIMGR.Background.SetOuterParentPosition(Direction.Left);
            UIMGR.Background.Tween_MoveToMiddle(tweenTime).setUseEstimatedTime(true);

            view_Pause = Prefab_View_Home.InstantiateUI<View.Pause>(UIMGR.Folder_UIArea);
            view_Pause.Construct(fromDir, tweenTime, SoundManager.Inst.IsSoundOn, CoreManager.Inst.PlayerPrefsMGR.Vibrate.IsVibrateOn, Click_Resume, Click_Restart, Click_Exit, Click_SoundToggle, Click_VibrateToggle);

            UIMGR.SetBGColor(view_Pause.Color_BG);

            this.gameEnum = gameEnum;

            // The banner stays up while paused; Resume and the Restart load callback hide it
            // again.
            CoreManager.Inst.AdsMGR.ShowAdMobBanner();
        }

        void Click_Resume()
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Hover);
            // Time is restored before the view's Destruct tween starts, and that tween runs on
            // scaled time.
            Time.timeScale = 1f;

            view_Pause.Destruct(Direction.Left, 0.25f);
            // The canvas is deactivated only after the 0.25 s background tween ends, so the
            // slide-out stays visible.
            UIMGR.Background.Tween_MoveToEdge(Direction.Left, 0.25f, LeanTweenType.easeOutQuad, () => 
            {
                UIMGR.RectT_Canvas.gameObject.SetActive(false);
            });

            CoreManager.Inst.AdsMGR.HideAdMobBanner();
            headMGR.ResumeGame();
        }

        void Click_Restart()
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Blob);
            Time.timeScale = 1f;
            StartCoroutine(Coro_Restart());
        }

        IEnumerator Coro_Restart()
        {
            // Puts the teardown off by one frame, after the click callback has returned.
            yield return null;
            // The head manager is told about the quit before its game object is destroyed.
            headMGR.OnQuitClickFromPause();
            Destroy(headMGR.gameObject);

            // The overlay stays on screen while the new game loads; the callback then hides the
            // banner and slides the view and background away.
            CoreManager.Inst.LoadGame(gameEnum, () => 
            {
                CoreManager.Inst.AdsMGR.HideAdMobBanner();
                view_Pause.Destruct(Direction.Left, 0.5f);
                UIMGR.Background.Tween_MoveToEdge(Direction.Left, 0.5f, LeanTweenType.easeOutQuad, () =>
                {
                    UIMGR.RectT_Canvas.gameObject.SetActive(false);
                });
            });
        }

        void Click_Exit()
        {
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Cancel);

            Time.timeScale = 1f;
            StartCoroutine(Coro_Exit());
        }

        IEnumerator Coro_Exit()
        {
            yield return null;
            headMGR.OnQuitClickFromPause();
            Destroy(headMGR.gameObject);

            view_Pause.Destruct(Direction.Right, 0.5f);
            // Exit does not reload; it sends the player to the game list, which slides in from the
            // left.
            UIMGR.SetCreateNewController<GameList>(CoreManager.Inst.UIMGR.Prefabs_Controllers.GameList).Construct(Direction.Left, 0.5f, null);
        }

        void Click_SoundToggle(bool isOn)
        {
            // Same sound and vibrate rules as the main menu: feedback plays only when a setting is
            // switched on.
            CoreManager.Inst.SoundMGR.IsSoundOn = isOn;
            if (isOn)
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
            }
        }

        void Click_VibrateToggle(bool isOn)
        {
            CoreManager.Inst.PlayerPrefsMGR.Vibrate.IsVibrateOn = isOn;
            if (isOn)
            {
                Handheld.Vibrate();
            }
        }
    }
}
