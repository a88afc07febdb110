/*
 * Drives the row of answer buttons: an Animator plays the show and hide states, and the caller's
 * completion callback is kept until OnShowDone or OnHideDone invokes it. SetChars relabels the
 * letter texts and SetIsEnabled toggles every Button component. Blink flashes one button's graphic
 * to a color with LeanTween, then a coroutine waits and fades it back to Color_Normal.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.AlphabetSort
{
    public class ActionButtons : MonoBehaviour
    {
        public Animator Animator;

        public TextMeshProUGUI[] Texts;

        public Button[] Buttons;

        /// <summary>
        /// Stored by Hide and run by OnHideDone. It is never cleared, so each later OnHideDone call
        /// runs the same callback again until Hide replaces it.
        /// </summary>
        private Action onHideDone;

        private Action onShowDone;

        public Color Color_Normal;

        public Color Color_Correct;

        public Color Color_InCorrect;

        public void Show(Action onDone)
        {
            base.gameObject.SetActive(true);
            this.onShowDone = onDone;
            // Skips the trigger when layer 0 is already in the Show state, so a repeat call does
            // not queue a second show. The stored callback is still replaced.
            if (!this.Animator.GetCurrentAnimatorStateInfo(0).IsName("Show"))
            {
                this.Animator.SetTrigger("show");
            }
        }

        public void Hide(Action onDone)
        {
            if (!this.Animator.GetCurrentAnimatorStateInfo(0).IsName("Hide"))
            {
                this.Animator.SetTrigger("hide");
            }
            this.onHideDone = onDone;
        }

        public void Hide()
        {
            this.Hide(null);
        }

        public void SetChars(string fourCharacters)
        {
            // The real requirement is that the string length equals the Texts array length; the
            // message assumes that array holds four entries.
            if (fourCharacters.Length != this.Texts.Length)
            {
                throw new ArgumentException("Must be 4 characters");
            }
            for (int i = 0; i < this.Texts.Length; i++)
            {
                this.Texts[i].text = fourCharacters[i].ToString();
            }
        }

        public void OnShowDone()
        {
            Action action = this.onShowDone;
            if (action != null)
            {
                action();
            }
        }

        public void OnHideDone()
        {
            Action action = this.onHideDone;
            if (action != null)
            {
                action();
            }
        }

        public void SetIsEnabled(bool isEnabled)
        {
            foreach (Button button in this.Buttons)
            {
                button.enabled = isEnabled;
            }
        }

        public void Blink(int buttonIndex, Color color)
        {
            ActionButtons.BlinkPart1Param blinkPart1Param = new ActionButtons.BlinkPart1Param(buttonIndex, color);
            // First half of the blink tweens the button's target graphic from its current color to
            // the given color over 0.1 s. The struct rides along as the completion parameter
            // because onCompleteObject takes a single object.
            LTDescr ltdescr = LeanTween.value(this.Buttons[buttonIndex].gameObject, delegate (Color _color)
            {
                this.Buttons[buttonIndex].targetGraphic.color = _color;
            }, this.Buttons[buttonIndex].targetGraphic.color, color, 0.1f);
            ltdescr.onCompleteParam = blinkPart1Param;
            ltdescr.onCompleteObject = new Action<object>(this.BlinkFirstPartDone);
        }

        private void BlinkFirstPartDone(object blinkParam)
        {
            ActionButtons.BlinkPart1Param blinkPart1Param = (ActionButtons.BlinkPart1Param)blinkParam;
            base.StartCoroutine(this.Coro_SetColorBack(blinkPart1Param.ButtonIndex, blinkPart1Param.Color));
        }

        private IEnumerator Coro_SetColorBack(int buttonIndex, Color color)
        {
            // Holds the blink color for 0.15 s before tweening back to Color_Normal over 0.1 s, so
            // a full blink takes about 0.35 s.
            yield return new WaitForSeconds(0.15f);
            LeanTween.value(this.Buttons[buttonIndex].gameObject, delegate (Color _color)
            {
                this.Buttons[buttonIndex].targetGraphic.color = _color;
            }, this.Buttons[buttonIndex].targetGraphic.color, this.Color_Normal, 0.1f);
            yield break;
        }

        private struct BlinkPart1Param
        {
            public int ButtonIndex;

            public Color Color;

            public BlinkPart1Param(int buttonIndex, Color color)
            {
                this.ButtonIndex = buttonIndex;
                this.Color = color;
            }
        }
    }
}
