/*
 * Starts a "show" animation and forwards its end-of-show and end-of-hide callbacks to
 * PopupAndDestroy, which handles the stay timer and the destruction.
 */
using UnityEngine;

namespace DralaTix.Prefab.resultPopup
{
    public class ResultPopupFaded : MonoBehaviour
    {
        public Animator Animator;
        public PopupAndDestroy PopupAndDestroy;

        // Start is called before the first frame update
        void Start()
        {
            Animator.SetTrigger("show");
        }

        public void Anim_OnShowDone()
        {
            PopupAndDestroy.Anim_PopInDone();
        }

        public void Anim_OnHideDone()
        {
            PopupAndDestroy.Anim_PopOutDone();
        }
    }
}
