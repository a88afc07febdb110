using System;
using System.Collections;
using UnityEngine;

namespace DralaTix.GameMisc
{
    /// <summary>
    /// Shows and hides its GameObject with the Animator's "show" and "hide" animations.
    /// The callback comes when the animation has played; a hidden object is set inactive.
    /// </summary>
    public class ShowHide : MonoBehaviour
    {
        public Animator Animator;
        /// <summary>
        /// Length of the show and hide animations in seconds at speed 1.
        /// </summary>
        public float AnimTime = 0.25f;

        public void Show()
        {
            Show(null);
        }

        public void Show(Action onShowDone)
        {
            gameObject.SetActive(true);
            Play("show", false, onShowDone);
        }

        public void Hide()
        {
            Hide(null);
        }

        public void Hide(Action onHideDone)
        {
            Play("hide", true, onHideDone);
        }

        public void SetSpeed(float speed)
        {
            Animator.speed = speed;
        }

        private void Play(string trigger, bool isHide, Action onDone)
        {
            StopAllCoroutines();
            if (!gameObject.activeInHierarchy)
            {
                if (onDone != null) onDone();
                return;
            }

            Animator.SetTrigger(trigger);
            StartCoroutine(Coro_OnAnimDone(isHide, onDone));
        }

        private IEnumerator Coro_OnAnimDone(bool isHide, Action onDone)
        {
            yield return new WaitForSeconds(AnimTime / Animator.speed);

            if (isHide) gameObject.SetActive(false);
            if (onDone != null) onDone();
        }
    }
}
