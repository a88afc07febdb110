/*
 * Runs a same-or-different card game. Each new card repeats the current type or differs from it
 * with equal odds, and the player answers yes when it matches the card before it. StartGame resets
 * score, combo and the click restrictor. Click_StartGame shows a first card to remember, waits,
 * fills the timer, and after the countdown starts timing and deals the first card to judge. Each
 * answer scores or resets the combo, updates the bonus display and deals the next card; OnTimeOut
 * submits and moves to game over after two seconds.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using DralaTix.Prefab;
using DralaTix.Prefab.bar;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace DralaTix.Game.ShapeProcess
{
    [Serializable]
    public class MiscObjects
    {
        public TimeBar TimeBar;
        public ReadyGo CountdownTimer;
        public GameObject Prefab_ResultPopup;
        public TextMeshProUGUI Text_Score;
        public BonusUI BonusUI;
    }

    [Serializable]
    public class NonActionObjects
    {
        public ShowHide ShowHide_StartBoxGame1;
        public RectTransform ResultPopTemplate;
        public RectTransform RectT_CardTemplate;
    }

    public class GameManager : MonoBehaviour
    {
        public const int ScoreIncrement = 50;

        public HeadManager HeadMGR;
        public MiscObjects MiscObjects;
        public NonActionObjects NonActionObjects;

        public float Time_CardMove;

        public GameType CurGameType;

        private SpeedActionRestrictor speedActionRestrictor;
        public ComboBonus bonusScore;
        private Card curCard;
        /// <summary>
        /// Type of the card just before curCard; it stays -1 until the first card flies out.
        /// </summary>
        private int prevCardIndex;

        private IntSecure score;
        public int Score
        {
            get
            {
                return this.score;
            }
            set
            {
                this.score = value;
                this.MiscObjects.Text_Score.text = value.ToString();
            }
        }

        public void OnTimeOut()
        {
            this.StartCoroutine(this.Coro_GameDone());
        }

        public void StartGame()
        {
            this.Score = 0;

            this.ResetAllVariablesToStart();

            this.speedActionRestrictor = new SpeedActionRestrictor();
        }

        private void ResetAllVariablesToStart()
        {
            this.bonusScore = new ComboBonus(9);
            // -1 never equals a card index, so no answer can count as a match before a second card
            // exists.
            this.prevCardIndex = -1;
        }

        public void Click_StartGame()
        {
            this.StartCoroutine(this.Coro_Click_StartGame());
        }

        private IEnumerator Coro_Click_StartGame()
        {
            this.NonActionObjects.ShowHide_StartBoxGame1.Hide();

            this.ProcessNextCard();

            // The wait covers the first card's move, Time_CardMove, plus 0.3 seconds of margin.
            yield return new WaitForSeconds(Time_CardMove + 0.3f);

            this.MiscObjects.TimeBar.TweenToFull(0.5f);
            this.MiscObjects.CountdownTimer.StartCountdown(-0.16f, () =>
            {
                this.MiscObjects.TimeBar.StartTimer();
                // The card dealt here is the first one to judge; it is compared with the card
                // shown before the countdown.
                this.ProcessNextCard();
            });
        }

        private IEnumerator Coro_GameDone()
        {
            this.HeadMGR.SubmitGameScore();

            yield return new WaitForSeconds(2f);

            this.HeadMGR.GotoGameOver();
        }

        public void Click_YesOrNo(bool yesClicked)
        {
            // Answers are ignored while the time bar is disabled and whenever
            // speedActionRestrictor.DoAction returns false.
            if (this.MiscObjects.TimeBar.enabled == false)
            {
                return;
            }
            if (this.speedActionRestrictor.DoAction() == false)
            {
                return;
            }

            bool isCorrect;
            // Equivalent to isCorrect = (yesClicked == match). With previous type 2 and current
            // type 2, yes is correct and no is wrong; with previous 2 and current 1, the reverse
            // holds.
            if (yesClicked)
            {
                if (this.prevCardIndex == this.curCard.cardIndex)
                {
                    isCorrect = true;
                }
                else
                {
                    isCorrect = false;
                }
            }
            else
            {
                if (this.prevCardIndex == this.curCard.cardIndex)
                {
                    isCorrect = false;
                }
                else
                {
                    isCorrect = true;
                }
            }

            ResultPopup resultPopup = this.MiscObjects.Prefab_ResultPopup.InstantiateUI<ResultPopup>(this.NonActionObjects.ResultPopTemplate);
            if (isCorrect)
            {
                // The combo is incremented before the bonus is read, so a correct answer earns
                // ScoreIncrement plus the bonus for the updated combo.
                bool isNewCombo = this.bonusScore.IncrementComboCount();
                this.Score += ScoreIncrement + this.bonusScore.GetBonusValue();

                if (isNewCombo)
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Bonus);
                    resultPopup.ConstructBonus((int)this.bonusScore.CurBonusCount, 0.3f);
                }
                else
                {
                    SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Good);
                    resultPopup.Construct(true, 0.3f);
                }
            }
            else
            {
                SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Core.Fail);
                this.bonusScore.ResetComboCount();
                resultPopup.Construct(false, 0.3f);
            }
            resultPopup.RectT.anchoredPosition = new Vector2(0, 0);


            this.MiscObjects.BonusUI.UpdateComboCount(
                (int)this.bonusScore.CurBonusCount,
                (int)this.bonusScore.CurComboCount
            );
            
            // The next card is dealt after every counted answer, right or wrong.
            this.ProcessNextCard();
        }

        private void ProcessNextCard()
        {
            int cardTypeIndex = this.curCard == null ? -1 : this.curCard.cardIndex;

            int randomCardType;
            if (cardTypeIndex == -1)
            {
                //first card
                randomCardType = UnityEngine.Random.Range(0, this.HeadMGR.GetCardCount(this.CurGameType));
            }
            else
            {
                // Even odds of repeating the current type. The other branch redraws until the type
                // differs, which needs at least two card types or the loop never ends.
                int randomYesOrNo = UnityEngine.Random.Range(0, 2);
                if (randomYesOrNo == 0)
                {
                    do
                    {
                        randomCardType = UnityEngine.Random.Range(0, this.HeadMGR.GetCardCount(this.CurGameType));
                    }
                    while (randomCardType == cardTypeIndex);
                }
                else
                {
                    randomCardType = cardTypeIndex;
                }
            }

            if (this.curCard != null)
            {
                // The current type becomes the previous one before the card is replaced; the next
                // answer is judged against it.
                this.prevCardIndex = this.curCard.cardIndex;
                //fly out curCard
                this.FlyOutCurCard();
            }
            //send in new card
            this.curCard = this.SendInNewCard(randomCardType);
        }

        private Card SendInNewCard(int cardIndex)
        {
            Card newCard;
            if (this.CurGameType == GameType.Shapes)
            {
                newCard = this.HeadMGR.Prefab_ShapeCard.InstantiateUI<ShapeCard>(this.NonActionObjects.RectT_CardTemplate);
            }
            else
            {
                newCard = this.HeadMGR.Prefab_SpatialCard.InstantiateUI<SpatialCard>(this.NonActionObjects.RectT_CardTemplate);
            }
            newCard.Construct(this.HeadMGR, cardIndex);
            // Zero offsets size the card to its anchors inside the template, and scale is set to
            // 1.
            newCard.RectT.offsetMin = new Vector2(0, 0);
            newCard.RectT.offsetMax = new Vector2(0, 0);
            newCard.RectT.localScale = new Vector3(1, 1, 1);
            return newCard;
        }

        private void FlyOutCurCard()
        {
            // The local copy lets the fade callback destroy this card even after curCard points at
            // the new one; curCard is cleared so SendInNewCard's result replaces it.
            Card flyingOutCard = this.curCard;
            flyingOutCard.FadeOut(() =>
            {
                Destroy(flyingOutCard.gameObject);
            });
            this.curCard = null;
        }
    }
}
