/*
 * Holds one Image and sets its sprite when constructed.
 */
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Misc;
using BrainPacket.Mid;

namespace DralaTix.UI.View.gamePage
{
    public class GameCatItem : MonoBehaviour
    {
        public Image Image;

        public void Construct(Sprite sprite)
        {
            Image.sprite = sprite;
        }
    }
}
