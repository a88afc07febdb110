/*
 * Forwards drag input from a handle's object to its MinMaxSlider. Begin-drag passes which handle
 * this is, so the slider can record its starting values, and each drag event passes the pointer
 * data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DralaTix.Prefab.minMaxSlider
{
    public class Handle : MonoBehaviour, IDragHandler, IBeginDragHandler
    {
        public MinMaxSlider MinMaxSlider;
        public MinMaxSlider._HandleEnum HandleEnum;

        #region IDragHandler
        public void OnDrag(PointerEventData eventData)
        {
            MinMaxSlider.OnDrag(eventData);
        }
        #endregion

        #region IBeginDragHandler
        public void OnBeginDrag(PointerEventData eventData)
        {
            MinMaxSlider.OnBeginDrag(HandleEnum);
        }
        #endregion
    }
}
