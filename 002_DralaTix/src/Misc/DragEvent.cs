/*
 * Forwards the pointer's per-frame drag delta to an inspector-assignable UnityEvent. The required
 * Image gives the object a graphic that UI pointer events can hit.
 */
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Misc
{
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class DragEvent : MonoBehaviour, IDragHandler
    {
        [Serializable]
        public class _OnDrag : UnityEvent<Vector2>
        {
        }

        public _OnDrag OnDragUnityEvent;

        public void OnDrag(PointerEventData eventData)
        {
            OnDragUnityEvent.Invoke(eventData.delta);
        }
    }
}
