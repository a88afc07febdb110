/*
 * Memory-grid tile whose visuals are driven only by Animator triggers: size on one layer, colour
 * on layer 1 and sprite on layer 2. Showing a hidden cell fires the triggers at once. Showing a
 * visible cell hides it first and queues the new look, which OnHideDone then replays. Pointer
 * presses are forwarded to GameManager.CellClick, but only while no other cell holds
 * GameMGR.FingerID.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Animator = UnityEngine.Animator;

namespace DralaTix.Game.MemoryGrid
{
    public class Cell : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public GameManager GameMGR;
        public RectTransform RectT;
        public Animator Animator;

        public ShowType CurShowType { get; private set; }
        /// <summary>
        /// Holds only the latest requested look. A second Show before OnHideDone overwrites the
        /// first.
        /// </summary>
        private ShowType? nextShowType;
        private int x;
        private int y;

        public void Construct(GameManager gameMGR, int x, int y)
        {
            GameMGR = gameMGR;
            this.x = x;
            this.y = y;

            // Starting as Hide means the first Show call goes straight to the trigger branch.
            CurShowType = ShowType.Hide;
        }

        public void Show(ShowType showType)
        {
            if (CurShowType == ShowType.Hide)
            {
                Animator.SetTrigger("size_normal");
                switch (showType)
                {
                    case ShowType.Normal:
                        Animator.SetTrigger("color_normal");
                        break;
                    case ShowType.Correct:
                        Animator.SetTrigger("color_correct");
                        break;
                    case ShowType.AllCorrect:
                        Animator.SetTrigger("color_allcorrect");
                        Animator.SetTrigger("sprite_correct");
                        break;
                    case ShowType.InCorrect:
                        Animator.SetTrigger("color_incorrect");
                        Animator.SetTrigger("sprite_incorrect");
                        break;
                    default:
                        // ShowType.Hide lands here when the cell is hidden. For a visible cell it
                        // is queued and throws later in OnHideDone.
                        throw new ArgumentException("No other enums for Showing");
                }
                CurShowType = showType;
            }
            else
            {
                // Hide sets CurShowType to Hide, so the Show replayed from OnHideDone takes the
                // first branch instead of queueing again.
                Hide();
                nextShowType = showType;
            }
        }

        public void OnHideDone()
        {
            // Puts the colour layer (1) and sprite layer (2) back to neutral before a queued look
            // is applied. Each trigger fires only when its layer is not already in that state.
            if (!Animator.GetCurrentAnimatorStateInfo(1).IsName("Color_Normal"))
                Animator.SetTrigger("color_normal");

            if (!Animator.GetCurrentAnimatorStateInfo(2).IsName("Sprite_Nothing"))
                Animator.SetTrigger("sprite_nothing");

            if (nextShowType != null)
            {
                var showType = nextShowType.Value;
                // The queue is cleared before replaying so a later OnHideDone does not repeat the
                // same look.
                nextShowType = null;
                switch (showType)
                {
                    case ShowType.Normal:
                    case ShowType.Correct:
                    case ShowType.AllCorrect:
                    case ShowType.InCorrect:
                        Show(showType);
                        break;
                    default: throw new System.ArgumentException("Cant be other Showtypes");
                }
            }
        }
        public void Hide()
        {
            Animator.SetTrigger("size_hide");
            CurShowType = ShowType.Hide;
        }

        public void SetTrigger(string name)
        {
            Animator.SetTrigger(name);
        }


        public void OnPointerDown(PointerEventData eventData)
        {
            // int.MaxValue means no pointer owns the grid. The first pressed cell claims it with
            // its instance id, so presses on other cells are ignored until that press is released.
            if (GameMGR.FingerID == int.MaxValue)
            {
                GameMGR.FingerID = gameObject.GetInstanceID();
                GameMGR.CellClick(x, y);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Only the owning cell can release the claim.
            if (GameMGR.FingerID == gameObject.GetInstanceID())
                GameMGR.FingerID = int.MaxValue;

        }
    }
}
