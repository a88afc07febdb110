/*
 * The player piece: clicking it sends its current spot index to its Bag, which Bag.Click_Button
 * treats as closing the suitcase.
 */
using UnityEngine;

namespace DralaTix.Game.DonutPacker
{
    public class Player : MonoBehaviour
    {
        public RectTransform RectT;
        [HideInInspector]
        public Bag Bag;

        public void Construct(Bag bag)
        {
            Bag = bag;
        }

        public void Click_Player()
        {
            Bag.Click_Button(Bag.Suitcase.PlayerSpotIndex);
        }
    }
}
