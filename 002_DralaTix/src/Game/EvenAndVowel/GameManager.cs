/*
 * Drives the Even and Vowel game. Click_Start waits briefly, fills the time bar and runs a ready
 * countdown, then starts the timer and shows the first item. Each item holds a letter and a digit
 * and lands in the top or bottom folder: top asks whether the number is even, bottom whether the
 * letter is a vowel. ClickAnswer grades the answer, updates score, combo and popup, and replaces
 * the item. This repeats until OnTimeDone submits the score through HeadMGR and moves to game
 * over.
 */
using MyLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Prefab;
using MyLib.Extends;
using DralaTix.Prefab.bar;
using DralaTix.GameMisc;
using TMPro;
using BrainPacket.Mid;
using DralaTix.Core;
using DralaTix.Misc;

namespace DralaTix.Game.EvenAndVowel
{
    public class GameManager : MonoBehaviour
    {
        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;
        public Prefabs Prefabs;

        IntSecure score;
        Item curItem;
        /// <summary>
        /// True when the current item sits in the top folder, which makes the question about
        /// evenness instead of vowels.
        /// </summary>
        bool isItemOnTop;

        public int Score
        {
            get { return score; }
            set
            {
                MiscObjects.Text_Score.text = value.ToString();
                score = value;
            }
        }
        /// <summary>
        /// Base 50 plus 50 per bonus level, so with CurBonusCount at 3 a correct answer gives 200.
        /// </summary>
        public int ScoreIncrement { get { return 50 + (int)MiscObjects.ComboBonus.CurBonusCount * 50; } }
        /// <summary>
        /// Answers are accepted only while the time bar component is enabled.
        /// </summary>
        public bool IsInAction { get { return MiscObjects.TimeBar.enabled; } }

        public void StartGame()
        {
            MiscObjects.ComboBonus = new ComboBonus(8);
        }
        public void Click_Start()
        {
            StartCoroutine(Coro_ClickStart());
        }
        IEnumerator Coro_ClickStart()
        {
            yield return new WaitForSeconds(0.2f);
            MiscObjects.TimeBar.TweenToFull(0.25f);
            MiscObjects.ReadyGo.StartCountdown(() =>
            {
                MiscObjects.TimeBar.StartTimer();
                ProcessNextItem();
            });
        }
        public void OnTimeDone()
        {
            StartCoroutine(Coro_OnTimeDone());
        }
        IEnumerator Coro_OnTimeDone()
        {
            MiscObjects.Button_Yes.enabled = false;
            HeadMGR.SubmitGameScore();
            yield return new WaitForSeconds(2f);
            HeadMGR.GotoGameOver();
        }
        public void ClickAnswer(bool yes)
        {
            if (!IsInAction)
                return;

            bool isCorrect = false;
            // isCorrect ends up true only when the answer matches the asked property. For example,
            // 4 on top is even, so yes is right; E at the bottom is a vowel, so no is wrong.
            if (isItemOnTop)
            {
                if (curItem.IsEven) { if (yes) isCorrect = true; }
                else if (!curItem.IsEven) { if (!yes) isCorrect = true; }
            }
            else
            {
                if (curItem.IsVowel) { if (yes) isCorrect = true; }
                else if (!curItem.IsVowel) { if (!yes) isCorrect = true; }
            }

            var result = Prefabs.ResultPopup.InstantiateUI<ResultPopup>(MiscObjects.Folder_ResultPopup);

            if (isCorrect)
            {
                Score += ScoreIncrement;
                bool isBonused = MiscObjects.ComboBonus.IncrementComboCount();
                if (isBonused)
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    result.ConstructBonus((int)MiscObjects.ComboBonus.CurBonusCount, 0.3f);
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
                MiscObjects.ComboBonus.ResetComboCount();
                result.Construct(false, 0.3f);
            }
            MiscObjects.BonusUI.UpdateComboCount((int)MiscObjects.ComboBonus.CurBonusCount, (int)MiscObjects.ComboBonus.CurComboCount);
            ProcessNextItem();
        }
        public void AnswerButtonReleased()
        {
            // Clearing the EventSystem selection keeps the released button from staying selected.
            HeadMGR.EventSystem.SetSelectedGameObject(null);
        }
        void ProcessNextItem()
        {
            if (curItem != null)
            {
                curItem.HideAndDestroy();
                curItem = null;
            }

            // Each item has an equal chance of going to the top or the bottom.
            isItemOnTop = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

            curItem = Prefabs.Item.InstantiateUI<Item>(isItemOnTop ? MiscObjects.Folder_ItemTop : MiscObjects.Folder_ItemBot);
            // Random.Range with ints excludes the maximum, so 'Z' + 1 lets the letter run from A
            // to Z, and the number runs from 1 to 9.
            curItem.Construct((char)UnityEngine.Random.Range('A', 'Z' + 1), UnityEngine.Random.Range(1, 10));

            if (isItemOnTop)
            {
                MiscObjects.ShowHide_TopTextHelp.Show();
                MiscObjects.ShowHide_BotTextHelp.Hide();
            }
            else
            {
                MiscObjects.ShowHide_BotTextHelp.Show();
                MiscObjects.ShowHide_TopTextHelp.Hide();
            }
        }
    }
}
