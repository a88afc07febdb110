/*
 * Runs one timed session of the packing game at a chosen level. StartGame sets up the level slider
 * from stored progress. Click_StartGame reads the level, shows its label, brings in the first
 * suitcase and fills the time bar; after the countdown it starts the timer and reveals the
 * suitcase. Each suitcase is wired with three callbacks: one stops the timer on close, one scores
 * the result and sends in the next suitcase while time remains, and one shows a failure popup when
 * a bag slams onto an item. Level, from 1 to 3, selects the suitcase pool, the points per
 * suitcase, the label and the unlock threshold. OnGameDone stops play, submits the score and moves
 * to game over.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Misc;
using DralaTix.Prefab;
using BrainPacket;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.Game.DonutPacker
{
    public class GameManager : MonoBehaviour
    {
        public HeadManager HeadMGR;

        public MiscObjects MiscObjects;

        public NonAction NonAction;

        #region Property
        protected IntSecure score;
        /// <summary>
        /// The setter starts a 0.5 s tween of the on-screen number from the old value to the new
        /// one, then stores the value. For example, going from 100 to 150 counts the text up from
        /// 100 to 150.
        /// </summary>
        public int Score
        {
            get { return (int)score; }

            set
            {
                LeanTween.value(MiscObjects.Text_Score.gameObject, (_value) => {
                    MiscObjects.Text_Score.text = ((int)_value).ToString();
                },
                (float)(int)score,
                (float)value,
                0.5f);
                // Stored only after the tween is created, because the tween's start value reads
                // the old score.
                score = value;
            }
        }
        public Suitcase CurSuitcase { get; private set; }

        public IntSecure Level;

        /// <summary>
        /// Points for each correctly closed suitcase: 50, 100 or 200 for levels 1, 2 and 3. Any
        /// other level throws.
        /// </summary>
        public int ScoreIncrement
        {
            get
            {
                switch (Level)
                {
                    case 1: return 50;
                    case 2: return 100;
                    case 3: return 200;
                    default: throw new ArgumentException("Cant be other");
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads HeadMGR.OrgScore, so it has to run after HeadManager.StartGame has filled it,
        /// which is the order used there.
        /// </summary>
        public void StartGame()
        {
            // set up start Level
            NonAction.SliderLevel.Construct((int)HeadMGR.OrgScore.LastLevelPlayed,
                3,
                1,
                (int)HeadMGR.OrgScore.MaxLevelReached);
        }

        public void Click_StartGame() { StartCoroutine(Coro_Click_StartGame()); }
        IEnumerator Coro_Click_StartGame()
        {
            // Level is set first because the label, the suitcase pool and the scoring below all
            // switch on it.
            Level = NonAction.SliderLevel.CurValue;

            // Set Level text
            switch (Level)
            {
                case 1: MiscObjects.Text_Level.text = CoreManager.Inst.IsChineseVersion ? "易" : "Easy"; break;
                case 2: MiscObjects.Text_Level.text = CoreManager.Inst.IsChineseVersion ? "普通" : "Medium"; break;
                case 3: MiscObjects.Text_Level.text = CoreManager.Inst.IsChineseVersion ? "困難" : "Hard"; break;
                // An out-of-range level throws here, before any suitcase is created.
                default: throw new ArgumentException("No other Level");
            }

            // The first suitcase is built during the fly-in but stays hidden. Its content is only
            // shown after the countdown, so it needs no fly-in callback.
            SendInSuitcase(null);

            MiscObjects.TimeBar.TweenToFull(0.5f);
            // Matches the 0.5 s fill tween, so the countdown begins once the bar is full.
            yield return new WaitForSeconds(0.5f);
            MiscObjects.ReadyGo.StartCountdown(() =>
            {
                MiscObjects.TimeBar.StartTimer();
                ShowSuitcase();
            });
        }

        #region CallBack
        public void OnGameDone()
        {
            StartCoroutine(Coro_OnGameDone());
        }
        IEnumerator Coro_OnGameDone()
        {
            enabled = false; // stop update not just Timer
            MiscObjects.TimeBar.StopTimer();
            // Makes the current suitcase's spots unclickable, so the player cannot move after time
            // has run out.
            CurSuitcase.DisableAllButtons();

            HeadMGR.SubmitGameScore();

            yield return new WaitForSeconds(1);
            HeadMGR.GotoGameOver();
        }
        #endregion

        #region SuitCase
        /// <summary>
        /// Picks a random prefab from the level's pool, instantiates it under SuitcaseArea and
        /// flies it in from the right. flyInDone is handed to FlyIn. The suitcase is built at once
        /// through Construct, so its items and player exist during the flight, hidden until
        /// ShowSuitcase triggers their inflate animation.
        /// </summary>
        private void SendInSuitcase(Action flyInDone)
        {
            GameObject[] suitcases;
            switch (Level)
            {
                case 1: suitcases = MiscObjects.Prefab_EasySuitcases; break;
                case 2: suitcases = MiscObjects.Prefab_MediumSuitcases; break;
                case 3: suitcases = MiscObjects.Prefab_HardSuitcases; break;
                default: throw new ArgumentException("No other difficulty");
            }
            CurSuitcase = suitcases[UnityEngine.Random.Range(0, suitcases.Length)].InstantiateUI<Suitcase>(MiscObjects.SuitcaseArea);
            CurSuitcase.GetComponent<RectTFly>().FlyIn(Direction.Right, 0, HeadMGR.ScreenSize, flyInDone);

            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Swoosh);

            CurSuitcase.Construct(OnCloseSuitcaseClicked, (correct, parent) =>
            {
                // The close-done callback receives whether the player ended on the target, plus
                // the player's RectTransform.
                StartCoroutine(Coro_OnCloseSuitcase(correct, parent));
            }, (parent, lastSmack) =>
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Other.Splash);
                // The slam-fail callback receives the spot where the player was crushed and
                // whether that bag merged into the main bag. That second value is passed on as
                // lastSmack.
                StartCoroutine(Coro_CreateResultPopup(false, parent, lastSmack));
            });
        }

        private void ShowSuitcase()
        {
            CurSuitcase.ShowContent();
        }

        /// <summary>
        /// On a correct close, it adds ScoreIncrement, shows a success popup and plays a sound; a
        /// wrong close leaves the score unchanged. In both cases the suitcase flies out 0.5 s
        /// later. A new one follows only while the time bar has time left. Its timer restarts and
        /// its content shows once its fly-in ends. The timer was already stopped in
        /// OnCloseSuitcaseClicked, so the swap does not use up time.
        /// </summary>
        IEnumerator Coro_OnCloseSuitcase(bool correct, RectTransform player)
        {
            if (correct)
            {
                Score += ScoreIncrement;
                StartCoroutine(Coro_CreateResultPopup(true, player, true));
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fantastic);
            }
            yield return new WaitForSeconds(0.5f);
            SendOutSuitcase();

            if (MiscObjects.TimeBar.CurTime > 0f)
            {
                SendInSuitcase(() =>
                {
                    MiscObjects.TimeBar.StartTimer();
                    ShowSuitcase();
                });
            }
        }

        /// <summary>
        /// gameObj is captured before the flight because SendInSuitcase replaces CurSuitcase right
        /// after this call. The destroy callback must remove this suitcase, not the next one.
        /// </summary>
        private void SendOutSuitcase()
        {
            // parent and restrict raycast
            CurSuitcase.transform.SetParent(MiscObjects.SuitcaseArea);

            var gameObj = CurSuitcase.gameObject;
            // Fly away
            CurSuitcase.GetComponent<RectTFly>().FlyOut(
                Direction.Left,
                HeadMGR.ScreenSize,
                () => { Destroy(gameObj); });
        }


        /// <summary>
        /// Runs when the close is tapped, so the closing animation and the suitcase swap do not use
        /// up play time.
        /// </summary>
        void OnCloseSuitcaseClicked()
        {
            MiscObjects.TimeBar.StopTimer();
        }
        #endregion

        /// <summary>
        /// Waits one frame, then stretches a new wrapper over parent so it takes the parent's
        /// on-screen rectangle. The wrapper is moved up to parent.parent and set upright at 1.1×
        /// scale, and the popup fills it. For a last smack, another frame later the wrapper is
        /// attached under the current suitcase, so the popup moves with the suitcase.
        /// </summary>
        IEnumerator Coro_CreateResultPopup(bool correct, RectTransform parent, bool lastSmack)
        {
            yield return null;
            var resultWrapper = (new GameObject("ResultPopupWrapper")).AddComponent<RectTransform>();
            resultWrapper.transform.SetParent(parent);
            resultWrapper.StretchOffsetAndAnchorFully();
            // SetParent keeps the world position by default, so the wrapper keeps the spot's
            // on-screen rectangle after leaving it.
            resultWrapper.SetParent(parent.parent); // Violated Prefab standard

            resultWrapper.rotation = Quaternion.identity;
            resultWrapper.localScale = new Vector3(1.1f, 1.1f, 1);

            // Instantiate Prefab :ResultPopup (CodeGeneration)
            var resultPopup = MiscObjects.Prefab_ResultPopup.InstantiateUI<ResultPopup>(resultWrapper);

            resultPopup.RectT.StretchOffsetAndAnchorFully();
            resultPopup.Construct(correct, 0.3f);

            if (lastSmack)
            {
                yield return null;
                // Passing through SuitcaseArea lets the rotation and scale be reset in that space.
                // The wrapper is then attached to the suitcase with its world pose kept, so it
                // stays upright even when the suitcase itself is rotated or flipped.
                resultWrapper.SetParent(MiscObjects.SuitcaseArea);
                resultWrapper.localRotation = Quaternion.identity;
                resultWrapper.localScale = new Vector3(1, 1, 1);
                resultWrapper.SetParent(CurSuitcase.RectT);
                resultPopup.RectT.SetParent(resultWrapper);
                // After reparenting, the popup's local rotation is reset so it matches the upright
                // wrapper.
                resultPopup.RectT.localRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// The thresholds equal ten correct suitcases at each level: 10 × 50 = 500 for level 1 and
        /// 10 × 100 = 1000 for level 2. Level 3 never unlocks anything.
        /// </summary>
        public bool DidUnlockNextLevel()
        {
            switch (Level)
            {
                case 1: return score >= 500;
                case 2: return score >= 1000;
                case 3: return false;
                default: throw new ArgumentException("No other Difficulty");
            }
        }

    }
}
