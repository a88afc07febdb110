/*
 * Receives pointer down, drag and up events from the EventSystem and passes their screen positions
 * to the assigned DragItem, which holds the drag state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DralaTix.UI
{
    public class DragItemTarget : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public DragItem DragItem;

        public void OnPointerDown(PointerEventData eventData)
        {
            DragItem.OnPointerDown(eventData.position);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            DragItem.OnPointerUp(eventData.position);
        }

        public void OnDrag(PointerEventData eventData)
        {
            DragItem.OnDrag(eventData.position);
        }
    }
}
