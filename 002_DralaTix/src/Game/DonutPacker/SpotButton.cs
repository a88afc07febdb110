using UnityEngine;
using UnityEngine.EventSystems;

namespace DralaTix.Game.DonutPacker
{
    /// <summary>
    /// Reimplementing Button and using OnPointerDown for faster performance
    /// </summary>
    public class SpotButton : MonoBehaviour, IPointerDownHandler
    {
        public Spot Spot { get; private set; }
        void Awake()
        {
            // GetComponentInParent also checks this GameObject, so the Spot may sit on this object
            // or an ancestor.
            Spot = GetComponentInParent<Spot>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Spot.Click_Button();
        }
    }
}
