/*
 * Runs a popup's life cycle: after the pop-in it waits Time_Stay seconds, triggers "hide", and
 * destroys the object when Anim_PopOutDone is called.
 */
using System.Collections;
using UnityEngine;

namespace DralaTix.Prefab
{
    public class PopupAndDestroy : MonoBehaviour
    {
        public Animator Animator;
        public float AnimationSpeed;
        public float Time_Stay;

        void Awake()
        {
            Animator.speed = AnimationSpeed;
        }

        public void Anim_PopInDone()
        {
            StartCoroutine(Coro_PopInDone());
        }

        IEnumerator Coro_PopInDone()
        {
            yield return new WaitForSeconds(Time_Stay);
            Animator.SetTrigger("hide");
        }

        public void Anim_PopOutDone()
        {
            Destroy(gameObject);
        }

        public void DestroyNow()
        {
            // Skips the wait; the object is still destroyed only once Anim_PopOutDone runs.
            Animator.SetTrigger("hide");
        }
    }
}
