/*
 * Tracks one pointer interaction on a list entry and reports it to its DragList. On pointer down
 * it records the starting pointer and anchor positions, and drag and up update the current pointer
 * position. Construct must set DragList before any pointer call, because every handler forwards to
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.UI
{
    public class DragItem : MonoBehaviour
    {
        public RectTransform RectT;
        public DragList DragList;
        public Image Image_Target;

        public Vector2 StartPointerPos { get; private set; }
        public Vector2 CurPointerPos { get; private set; }
        /// <summary>
        /// The pointer offset since pointer down, in screen pixels.
        /// </summary>
        public Vector2 DeltaPointerPos
        {
            get
            {
                return CurPointerPos - StartPointerPos;
            }
        }
        public Vector2 StartAnchorPos { get; private set; }

        public void Construct(DragList dragList)
        {
            DragList = dragList;
        }

        public void OnPointerDown(Vector2 pointerPos)
        {
            StartPointerPos = pointerPos;
            // DragList offsets the dragged item from this anchor, not from its live position.
            StartAnchorPos = RectT.anchoredPosition;

            DragList.OnItemFocus(this);
        }

        public void OnPointerUp(Vector2 pointerPos)
        {
            CurPointerPos = pointerPos;

            DragList.OnItemRelease(this);
        }

        public void OnDrag(Vector2 pointerPos)
        {
            CurPointerPos = pointerPos;

            DragList.OnItemDrag(this, DeltaPointerPos);
        }

        /// <summary>
        /// Animates anchoredPosition from its current value with easeOutQuad. The tween is bound to
        /// this GameObject.
        /// </summary>
        public void TweenToAnchorPos(Vector2 anchorPos, float time)
        {
            LeanTween.value(gameObject, (Vector3 pos) =>
            {
                RectT.anchoredPosition = pos;
            }, (Vector3)RectT.anchoredPosition, (Vector3)anchorPos, time).
                setEase(LeanTweenType.easeOutQuad);
        }
    }
}
