/*
 * Builds one Color Madness question card. The top text names a random color, and the bottom text
 * is painted in a color that matches that name half the time. IsCorrect grades a yes or no answer
 * against that match. HeadManager calls Constructor right after instantiation, and later calls
 * FadeOut with a callback that FadeOutDone fires.
 */
using DralaTix.Game.ColorMadness;
using System;
using MyLib.Extends;
using UnityEngine;
using TMPro;

namespace DralaTix.Game.ColorMadness
{
    public class ColorObject : MonoBehaviour
    {
        HeadManager headMGR;
        public RectTransform RectT;
        public int GameLevel;
        public TextMeshProUGUI Text_Up;
        public TextMeshProUGUI Text_Down;
        public ColorEnum ColorEnum_UpText;
        public ColorEnum ColorEnum_DownObject;
        public Animator Animator;

        /// <summary>
        /// Set by FadeOut and invoked by FadeOutDone; it is null until FadeOut has run, so
        /// FadeOutDone must not come first.
        /// </summary>
        protected Action onFadeOutComplete;
        public void Constructor(HeadManager headMGR, int gameLevel)
        {
            this.headMGR = headMGR;

            TextMeshProUGUI coloredText = null;
            // Both branches show Text_Down and make it the colored text. They differ only in
            // Text_Up's tint: white at level 1, a random color at any other level.
            if (gameLevel == 1)
            {
                Text_Down.gameObject.SetActive(true);
                coloredText = Text_Down;
                this.Text_Up.color = this.headMGR.ColorDataDic[ColorEnum.White];
                // The word written on Text_Down is random and plays no part in grading; only its
                // color, set at the end, counts.
                Text_Down.text = ColorEnumExt.GetColorText((ColorEnum)UnityEngine.Random.Range(0, Enum.GetValues(typeof(ColorEnum)).Length));
            }
            else
            {
                Text_Down.gameObject.SetActive(true);
                coloredText = Text_Down;
                this.Text_Up.color = this.headMGR.ColorDataDic[(ColorEnum)UnityEngine.Random.Range(0, Enum.GetNames(typeof(ColorEnum)).Length)];
                Text_Down.text = ColorEnumExt.GetColorText((ColorEnum)UnityEngine.Random.Range(0, Enum.GetValues(typeof(ColorEnum)).Length));
            }

            // Random.Range with ints excludes the maximum, so this picks an index from 0 to
            // count-1 and casts it, which relies on ColorEnum values running from 0 without gaps.
            ColorEnum_UpText = (ColorEnum)UnityEngine.Random.Range(0, Enum.GetNames(typeof(ColorEnum)).Length);
            Text_Up.text = ColorEnumExt.GetColorText(ColorEnum_UpText);

            //---------- Should the correct value appear? YES OR NO BUTTON-------------//
            if (UnityEngine.Random.Range(0, 2) == 0)
                ColorEnum_DownObject = ColorEnum_UpText;
            else
            {
                // Rerolls until the color differs from the top one, so this loop needs at least
                // two ColorEnum members to end.
                do
                {
                    ColorEnum_DownObject = (ColorEnum)UnityEngine.Random.Range(0, Enum.GetNames(typeof(ColorEnum)).Length);
                } while (ColorEnum_DownObject == ColorEnum_UpText);
            }

            //--------- which one should be the one for the color? TEXT OR TEXT OBJ -------//
            if (coloredText != null)
                coloredText.color = headMGR.ColorDataDic[ColorEnum_DownObject];
        }
        /// <summary>
        /// Yes is right exactly when the top word and the bottom color match. For example, Red over
        /// red-tinted text accepts yes, and Red over blue text accepts no.
        /// </summary>
        public bool IsCorrect(bool answer)
        {
            if (answer == true)
            {
                if (ColorEnum_UpText == ColorEnum_DownObject)
                    return true;
                else
                    return false;
            }
            else
            {
                if (ColorEnum_UpText != ColorEnum_DownObject)
                    return true;
                else
                    return false;
            }
        }
        public void FadeOut(Action onComplete)
        {
            onFadeOutComplete = onComplete;
            Animator.SetTrigger("fadeout");
        }
        public void FadeOutDone()
        {
            onFadeOutComplete();
        }
    }
}
