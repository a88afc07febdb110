// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem with a rect raycast, pointer event data, handler interfaces).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection
    {
        Left = 0,
        Up = 1,
        Right = 2,
        Down = 3,
        None = 4
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped here; Unity keeps it in the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }

        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        // The most recently enabled EventSystem.
        public static EventSystem current
        {
            // Unity's current is instead the first EventSystem that is still enabled, and it can
            // also be set.
            get { return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        protected override void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        protected override void OnDisable()
        {
            enabledSystems.Remove(this);
        }

        internal static void ResetAll()
        {
            enabledSystems.Clear();
        }

        // Every active, enabled Graphic whose rect contains the position; topmost (drawn last) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Graphics need no Canvas or raycaster here, and hits are ordered by hierarchy alone;
            // Unity asks each raycaster, such as a canvas's GraphicRaycaster, and sorts the hits
            // by sorting order and depth.
            raycastResults.Clear();
            List<Graphic> hits = new List<Graphic>();
            foreach (Transform root in PlayerLoop.roots.ToArray())
            {
                if (!root.gameObject.InAsset)
                {
                    CollectHits(root, eventData.position, hits);
                }
            }
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                raycastResults.Add(new RaycastResult { gameObject = hits[i].gameObject });
            }
        }

        private static void CollectHits(Transform t, Vector2 position, List<Graphic> hits)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            RectTransform rt = t as RectTransform;
            if (rt != null)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is Graphic g && g.enabled && g.raycastTarget && rt.ContainsScreenPoint(position))
                    {
                        hits.Add(g);
                        break;
                    }
                }
            }
            foreach (Transform child in t.children)
            {
                CollectHits(child, position, hits);
            }
        }
    }

    // What ExecuteEvents.ExecuteHierarchy does: the first object up from target with an active handler gets the event.
    internal static class PointerDispatch
    {
        internal static GameObject Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        handled = true;
                        try
                        {
                            call(handler);
                        }
                        catch (Exception e)
                        {
                            PlayerLoop.ReportException(e);
                        }
                    }
                }
                if (handled)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
