/*
 * Base card that stores its manager and type index and fades out on request. FadeOut records a
 * callback and fires the animator's fadeout trigger; FadeOutDone runs that callback, so it must
 * follow a FadeOut call.
 */
using System;
using UnityEngine;

namespace DralaTix.Game.ShapeProcess
{
    public class Card : MonoBehaviour
    {
        public RectTransform RectT;
        public Animator Animator;

        [HideInInspector]
        public HeadManager HeadMGR;
        [HideInInspector]
        public int cardIndex;
        protected Action onFadeOutComplete;

        public virtual void Construct(HeadManager headMGR, int cardType)
        {
            this.HeadMGR = headMGR;
            this.cardIndex = cardType;
        }

        public void FadeOut(Action onComplete)
        {
            this.onFadeOutComplete = onComplete;
            this.Animator.SetTrigger("fadeout");
        }

        public void FadeOutDone()
        {
            this.onFadeOutComplete();
        }
    }
}
