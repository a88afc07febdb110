/*
 * Shows the game-over panel. Construct wires the buttons, prepares the rank area for online or
 * offline play, fills the highscore panel, and tweens the panel from off-screen to the middle.
 * When the tween ends, the score counts up, each note pops up 0.5 s apart, the buttons turn on
 * after 0.75 s and OnFlyInDone runs. SetPercentileRank fills the rank area later: online,
 * rankscore and placement both wait for it; offline, rankscore shows at once and only placement
 * waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DralaTix.Prefab;
using DralaTix.Core;
using DralaTix.Misc;
using BrainPacket.Mid;

namespace DralaTix.UI.View
{
    public class GameOver : MonoBehaviour
    {
        public RectTransform RectT;

        public RectTransform Folder_RateBox;

        public Button Button_Reset;
        public Button Button_Continue;

        public TextMeshProUGUI Text_Score;
        public TextPopupList TextPopupList;
        public gameOver.HighscorePanel HighscorePanel;
        public gameOver.RankThing RankThing;

        public Color Color_BG;

        /// <summary>
        /// Online, rankscore and its change are kept here and shown only when SetPercentileRank
        /// arrives.
        /// </summary>
        private bool isOnline;
        private int rankscore;
        private int rankscoreDiffer;
        
        public void Construct(Direction fromDir, float tweenTime,
            bool isOnline,
            int score, string[] noteList, int rankscore, int rankscoreDiffer,
            int[] highscores, DateTime[] highscoreDates,
            Action OnFlyInDone,
            Action onResetGameClick, Action onContinueClick)
        {
            this.isOnline = isOnline;

            // Listeners are added, not replaced, so calling Construct twice on one instance would
            // fire each callback twice.
            Button_Reset.onClick.AddListener(onResetGameClick.Invoke);
            Button_Continue.onClick.AddListener(onContinueClick.Invoke);

            // Online shows one loading icon over both rank items; offline shows rankscore now and
            // a loading icon only over placement.
            if (this.isOnline)
            {
                RankThing.LoadingIcon_Both.SetActive(true);
                this.rankscore = rankscore;
                this.rankscoreDiffer = rankscoreDiffer;
            }
            else
            {
                RankThing.LoadingIcon_Placement.SetActive(true);
                RankThing.RankItem_Rankscore.Construct(rankscore.ToString(), rankscoreDiffer.ToString(), rankscoreDiffer);
            }

            HighscorePanel.Construct(score, highscores, highscoreDates);

            RectT.SetOuterScreenPosition(fromDir);

            #region RatePopup

            // The rate prompt, if any, is placed inside Folder_RateBox before the panel flies in.
            CoreManager.Inst.RateStoreMGR.OnGameDone_ShowRatePromptIfReady(Folder_RateBox);

            #endregion

            RectT.Tween_MoveToMiddle(tweenTime, LeanTweenType.easeOutQuad, () =>
            {
                // The 0.75 s button delay matches the score count-up, so the buttons turn on once
                // the count-up is done.
                StartCoroutine(Coro_EnableButtonsDelayed(0.75f));
                StartCoroutine(Coro_MoveInDone(score, noteList));

                OnFlyInDone();
            });
        }

        public void Destruct(Direction toDir, float tweenTime)
        {
            RectT.Tween_MoveToEdge(toDir, tweenTime, onComplete: () =>
            {
                Destroy(gameObject);
            });
        }

        private IEnumerator Coro_MoveInDone(int score, string[] noteList)
        {
            // Counts the text from 0 to score over 0.75 s; the cast truncates, so a tweened 4523.7
            // shows "4523".
            LeanTween.value(gameObject, (float value) =>
            {
                Text_Score.text = ((int)value).ToString();
            }, 0f, score, 0.75f);

            yield return new WaitForSeconds(0.75f);

            // Text score
            if (noteList != null)
            {
                foreach (string note in noteList)
                {
                    TextPopupList.CreateText(note);
                    yield return new WaitForSeconds(0.5f);
                }
            }

        }
        private IEnumerator Coro_EnableButtonsDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            // This sets enabled, not interactable, so a DisableAllButtons call made during the
            // delay still keeps the buttons unclickable.
            Button_Reset.enabled = true;
            Button_Continue.enabled = true;
        }


        #region Public Methods


        public void SetPercentileRank(bool success, int percentileRank, int percentileRankDiffer)
        {
            if (isOnline)
            {
                RankThing.LoadingIcon_Both.SetActive(false);
                if (success)
                {
                    // Values become percent strings; e.g. rank 72 with change -3 shows "72%" and
                    // "-3%", and the negative change picks the decrease arrow.
                    RankThing.RankItem_Placement.Construct(percentileRank + "%", percentileRankDiffer.ToString() + "%", percentileRankDiffer);
                    RankThing.RankItem_Rankscore.Construct(rankscore.ToString(), rankscoreDiffer.ToString(), rankscoreDiffer);
                }
                else
                {
                    // On failure online, one error text covers both items and rankscore is not
                    // shown.
                    RankThing.Text_Error_Both.gameObject.SetActive(true);
                }
            }
            else
            {
                RankThing.LoadingIcon_Placement.SetActive(false);
                if (success)
                {
                    RankThing.RankItem_Placement.Construct(percentileRank + "%", percentileRankDiffer + "%", percentileRankDiffer);
                }
                else
                {
                    RankThing.Text_Error_Placement.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 讓碰上什麼都打不開了
        /// </summary>
        public void DisableAllButtons()
        {
            Button_Continue.interactable = false;
            Button_Reset.interactable = false;
        }

        #endregion
    }
}
