/*
 * Forwards pointer down, up and drag events on the slider handle to SlideUnlock, passing the
 * pointer's screen position for down and drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DralaTix.UI.slideUnlock
{
    public class Handle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public RectTransform RectT;

        public SlideUnlock SlideUnlock;

        public void OnPointerDown(PointerEventData eventData)
        {
            SlideUnlock.OnHandleDown(eventData.position);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SlideUnlock.OnHandleUp();
        }

        public void OnDrag(PointerEventData eventData)
        {
            SlideUnlock.OnHandleDrag(eventData.position);
        }
    }
}
