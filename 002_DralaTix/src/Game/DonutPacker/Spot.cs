/*
 * A place in a bag; a click is passed to its Bag as SpotIndex only while IsInteractable is true.
 */
using UnityEngine;

namespace DralaTix.Game.DonutPacker
{
    public class Spot : MonoBehaviour
    {
        public RectTransform RectT;
        public Bag Bag;
        public int SpotIndex;

        [HideInInspector]
        public bool IsInteractable;

        public void Click_Button()
        {
            if (IsInteractable)
            {
                Bag.Click_Button(SpotIndex);
            }
        }
    }
}
