/*
 * Runs the two-level Color Madness round. StartGame builds the color lookup and score record.
 * Click_StartGame hides the level's start box and begins a countdown, after which the yes and no
 * buttons and the timer go live. Each Click_YesOrNo grades the current ColorObject, updates score
 * and combo, then swaps in a new card. OnGameDone either advances from level 1 to level 2 and
 * shows the next start box, or, at level 2, submits the score and leaves for game over.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.GameStats;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using MyLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Misc;

namespace DralaTix.Game.ColorMadness
{
    public class HeadManager : BaseHeadManager
    {
        public MiscObjects MiscObjects;
        public NonAction NonAction;
        public List<ColorData> ColorData;
        /// <summary>
        /// Filled from ColorData in StartGame; ColorObject looks up every color here, so each
        /// ColorEnum member needs an entry.
        /// </summary>
        public Dictionary<ColorEnum, Color> ColorDataDic;

        public GameObject Prefab_ColorObj;
        SpeedActionRestrictor speedActionRestriction;
        [HideInInspector]
        public IntSecure GameLevel;

        ColorObject curColorObj;
        public ComboBonus BonusScore;
        IntSecure score;
        /// <summary>
        /// Each bonus level adds 50 on top of the base 50, so with CurBonusCount at 2 a correct
        /// answer gives 150.
        /// </summary>
        public int ScoreIncrement { get { return 50 + (int)BonusScore.CurBonusCount * 50; } }
        bool IsRunning
        {
            get
            {
                // The time bar's enabled state doubles as the running flag, so answers count only
                // while that component is enabled.
                return MiscObjects.TimeBar.enabled;
            }
        }
        public int Score
        {
            get { return score; }
            set
            {
                score = value;
                this.MiscObjects.Text_Score.text = value.ToString();
            }
        }
        protected override void StartGame()
        {
            GameLevel = 1;
            speedActionRestriction = new SpeedActionRestrictor();

            ColorDataDic = new Dictionary<ColorEnum, Color>();
            foreach (var item in ColorData)
                ColorDataDic.Add(item.ColorEnum, item.Color);

            GameScore = new GameStats.GameScore(50, GameStats.ColorMatch.CreateCustomValuesDic());

            ResetAllVariablesToStart();


        }
        void ResetAllVariablesToStart()
        {
            // A fresh ComboBonus for each level clears the combo streak between levels.
            BonusScore = new ComboBonus(9);
            MiscObjects.TimeBar.TweenToFull(0.5f);
        }
        public void OnGameDone()
        {
            StartCoroutine(Coro_OnGameDone());
        }
        IEnumerator Coro_OnGameDone()
        {
            MiscObjects.Button_Yes.interactable = false;
            MiscObjects.Button_No.interactable = false;

            // Level 2 is the last level; reaching its end finishes the whole game instead of
            // advancing.
            if (GameLevel == 2)
            {
                StartCoroutine(Coro_TotalGameDone());
                yield break;
            }

            GameLevel++;
            if (curColorObj != null)
                FlyOutCurColorObj();
            ResetAllVariablesToStart();
            yield return new WaitForSeconds(1f);
            MiscObjects.TimeBar.TweenToFull(0.5f);
            // Start boxes are indexed from zero, so level 2 shows entry 1.
            NonAction.ShowHide_BoxStartBoxes[GameLevel - 1].Show();
        }
        IEnumerator Coro_TotalGameDone()
        {
            SubmitGameScore();
            yield return new WaitForSeconds(1f);
            GotoGameOver();
        }
        public override void SubmitGameScore()
        {
            GameScore.Score = score;
            base.SubmitGameScore();
        }
        public void Click_StartGame()
        {
            // The first ProcessNextColorObj shows a card during the countdown, and the callback
            // then replaces it with the card that is actually answered.
            NonAction.ShowHide_BoxStartBoxes[GameLevel - 1].Hide();
            ProcessNextColorObj();
            MiscObjects.TimeBar.TweenToFull(0.25f);
            MiscObjects.CountdownTimer.StartCountdown(-0.16f, () =>
            {
                MiscObjects.Button_Yes.interactable = true;
                MiscObjects.Button_No.interactable = true;
                MiscObjects.TimeBar.StartTimer();
                ProcessNextColorObj();
            });
        }
        public void Click_YesOrNo(bool yesClicked)
        {
            if (IsRunning == false)
                return;

            // Clicks the restrictor refuses are dropped before any popup, scoring or card change.
            if (!speedActionRestriction.DoAction())
                return;

            var result = MiscObjects.Prefab_ResultPopup.InstantiateUI<ResultPopup>(NonAction.Folder_ResultPopup);

            bool isCorrect = curColorObj.IsCorrect(yesClicked);

            if (isCorrect)
            {
                Score += ScoreIncrement;
                bool isBonused = BonusScore.IncrementComboCount();
                if (isBonused)
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    result.ConstructBonus((int)BonusScore.CurBonusCount, 0.3f);
                }
                else
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                    result.Construct(true, 0.3f);
                }
            }
            else
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                // A wrong answer breaks the streak but leaves the score as it is.
                BonusScore.ResetComboCount();
                result.Construct(false, 0.3f);
            }
            MiscObjects.BonusUI.UpdateComboCount((int)BonusScore.CurBonusCount, (int)BonusScore.CurComboCount);
            ProcessNextColorObj();
        }
        void ProcessNextColorObj()
        {
            if (curColorObj != null)
                FlyOutCurColorObj();
            SendInNewColorObj();
        }
        void SendInNewColorObj()
        {
            var colorObj = Prefab_ColorObj.InstantiateUI<ColorObject>(NonAction.Folder_ColorObject);
            // Sibling index 1 puts the new card second under its folder, so it draws above the
            // first child and below any later ones.
            colorObj.RectT.SetSiblingIndex(1);
            colorObj.Constructor(this, GameLevel);
            colorObj.RectT.localScale = new Vector3(1, 1, 1);
            // Zero offsets make the card's rect match its anchors, and z is then zeroed so the
            // card sits in the canvas plane.
            colorObj.RectT.offsetMin = new Vector2(0, 0);
            colorObj.RectT.offsetMax = new Vector2(0, 0);
            colorObj.RectT.localPosition = new Vector3(colorObj.RectT.localPosition.x, colorObj.RectT.localPosition.y, 0);
            curColorObj = colorObj;
        }
        void FlyOutCurColorObj()
        {
            // The card is held in a local so the fade callback destroys this card, even after
            // curColorObj points at its replacement.
            var flyingOutObj = curColorObj;
            flyingOutObj.FadeOut(() =>
            {
                GameObject.Destroy(flyingOutObj.gameObject);
            });
            curColorObj = null;
        }
    }
}
