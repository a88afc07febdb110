/*
 * Unity grid cell that shows its state through Animator triggers for size, color and sprite, and
 * passes pointer input to its GameManager along with its own grid coordinates. Construct must run
 * first. It stores the manager and coordinates and starts the tile hidden. Switching from one
 * visible look to another goes through a hide: Show records the requested look, and OnHideDone
 * later resets the color and sprite layers and replays it. Pointer handling uses the manager's
 * FingerID as a shared claim, so that during Finding only the first pressed tile reports a press.
 */
using DralaTix.Game.MemoryGridFlag;
using DralaTix.GameMisc;
using DralaTix.Prefab;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.Game.MemoryGridFlag
{
    public class Tile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler
    {
        private GameManager gameMGR;

        public RectTransform RectT;
        public Button Button;
        public Animator Animator;

        /// <summary>
        /// Starts as Hide in Construct, and Hide sets it back to Hide. Show uses it to pick between
        /// growing the tile, recoloring it for Walk, or hiding it first.
        /// </summary>
        public ShowType CurShowType { get; private set; }
        /// <summary>
        /// Look requested while another look was visible. OnHideDone applies it and clears it.
        /// </summary>
        private ShowType? nextShowType = null;
        private int x = 0;
        private int y = 0;


        /// <summary>
        /// Every pointer handler and Click dereferences gameMGR, so this must be called before the
        /// tile receives input.
        /// </summary>
        public void Construct(GameManager gameMGR, int x, int y)
        {
            this.gameMGR = gameMGR;
            this.x = x;
            this.y = y;

            CurShowType = ShowType.Hide;
        }




        public void Show(ShowType showType)
        {
            // From hidden, the tile grows back to normal size and gets a color, plus a sprite for
            // AllCorrect and InCorrect. Asking for Walk or Hide here throws through the default
            // case.
            if (CurShowType == ShowType.Hide)
            {
                Animator.SetTrigger("size_normal");

                switch (showType)
                {
                    case ShowType.Normal: Animator.SetTrigger("color_normal"); break;
                    case ShowType.Correct:
                        {
                            Animator.SetTrigger("color_correct");
                        }
                        break;
                    case ShowType.AllCorrect:
                        {
                            Animator.SetTrigger("color_allcorrect");
                            Animator.SetTrigger("sprite_correct");
                        }
                        break;
                    case ShowType.InCorrect:
                        {
                            Animator.SetTrigger("color_incorrect");
                            Animator.SetTrigger("sprite_incorrect");
                        }
                        break;
                    default: throw new ArgumentException("Cant be other Showtypes!");
                }

                CurShowType = showType;
            }
            else if (showType == ShowType.Walk)
            {
                Animator.SetTrigger("color_walk");
                CurShowType = showType;
            }
            else
            {
                // Any other change while visible is deferred. For example, Correct then InCorrect
                // fires size_hide, sets CurShowType to Hide, and parks InCorrect until OnHideDone.
                Hide();
                nextShowType = showType;
            }
        }

        public void Hide()
        {
            Animator.SetTrigger("size_hide");
            CurShowType = ShowType.Hide;
        }




        public void Click()
        {
            gameMGR.Click(x, y);
        }

        public void SetTrigger(string name)
        {
            Animator.SetTrigger(name);
        }







        /// <summary>
        /// Resets animator layer 1 to Color_Normal and layer 2 to Sprite_Nothing, unless they are
        /// already there, so the deferred look starts from neutral. Hide has already set
        /// CurShowType to Hide, so the Show call below takes its grow branch.
        /// </summary>
        public void OnHideDone()
        {
            if (!Animator.GetCurrentAnimatorStateInfo(1).IsName("Color_Normal"))
                Animator.SetTrigger("color_normal");

            if (!Animator.GetCurrentAnimatorStateInfo(2).IsName("Sprite_Nothing"))
                Animator.SetTrigger("sprite_nothing");


            if (nextShowType != null)
            {
                var nst = nextShowType.Value;
                // Cleared before calling Show, so the same look cannot be replayed by a later
                // OnHideDone.
                nextShowType = null;

                switch (nst)
                {
                    case ShowType.Normal:
                    case ShowType.Correct:
                    case ShowType.AllCorrect:
                    case ShowType.InCorrect: Show(nst); break;

                    default: throw new ArgumentException("Cant be other");
                }
            }
        }
        public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Enter events count only while Moving, so a drag reports each tile it passes over.
            if (gameMGR.curActionType == ActionType.Moving)
                gameMGR.PointerEnter(x, y);
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (gameMGR.curActionType == ActionType.Finding)
            {
                // int.MaxValue marks the claim as free. The first tile pressed stores its instance
                // ID and reports, and further presses are ignored until that tile releases the
                // claim. Outside Finding, every press is reported.
                if (gameMGR.FingerID == int.MaxValue)
                {
                    gameMGR.FingerID = gameObject.GetInstanceID();
                    gameMGR.PointerEnter(x, y);
                }
            }
            else
                gameMGR.PointerEnter(x, y);
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            // Only the tile that took the claim can free it, so a release on another tile leaves
            // it held.
            if (gameMGR.FingerID == gameObject.GetInstanceID())
                gameMGR.FingerID = int.MaxValue;
        }
    }
}
