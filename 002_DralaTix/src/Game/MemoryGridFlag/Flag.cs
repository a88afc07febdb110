/*
 * Places a flag marker over one grid tile, grows it in with a tween, and passes presses and drags
 * over it to GameManager.Click with that tile's coordinates. Highlight fades its colour to
 * Color_OnSuccessGrab and turns on its Animator, and HighlightDone turns the Animator off again.
 */
using DralaTix.Core;
using DralaTix.GameMisc;
using DralaTix.Misc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.Game.MemoryGridFlag
{
    public class Flag : MonoBehaviour, IPointerDownHandler,IPointerEnterHandler
    {
        public RectTransform RectT;
        public Image Image;
        public Animator Animator;
        public Color Color_OnSuccessGrab;


        private GameManager gameMGR;
        private int x;
        private int y;
        private UnityAction onScreenResize;


        public void Construct(GameManager gameMGR, int x, int y)
        {
            this.gameMGR = gameMGR;
            this.x = x;
            this.y = y;
            // GameManager.Tiles must already be filled, because both the position and the size are
            // read from it.
            RectT.SetToSamePosition(this.gameMGR.Tiles[x, y].RectT);

            RectT.localScale = new Vector3(0, 0, 0);
            LeanTween.scale(gameObject, new Vector3(0.75f,0.75f, 0.75f), 0.75f).setEase(LeanTweenType.easeOutBack);


            float tileSize = this.gameMGR.Tiles[0,0].RectT.rect.width;
            // The size is 80% of the width of tile (0,0), so a 100-unit tile gives an 80-unit
            // flag, whose scale then tweens from 0 up to 0.75.
            RectT.SetSize(tileSize * 0.8f);
        }

        public void Highlight()
        {
            Animator.enabled = true;
            LeanTween.value(Image.gameObject, (color) => { Image.color = color; }, Image.color, Color_OnSuccessGrab, 0.5f);
        }
        public void HighlightDone()
        {
            Animator.enabled = false;
        }

        /// <summary>
        /// Entering and pressing both call Click, so dragging onto the flag counts like pressing
        /// it, and GameManager's current action type decides the effect.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            gameMGR.Click(x, y);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            gameMGR.Click(x, y);
        }

        private void Update()
        {
            // Pressing Q snaps the flag back onto its tile's current position.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                RectT.SetToSamePosition(gameMGR.Tiles[x, y].RectT);
            }
        }
    }
}
