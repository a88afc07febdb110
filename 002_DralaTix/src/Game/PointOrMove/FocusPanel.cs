/*
 * Toggles two images to mark the current Focus: Pointing shows one image and Moving shows the
 * other.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.PointOrMove
{
    public class FocusPanel : MonoBehaviour
    {
        public Image Image_Pointing;
        public Image Image_Moving;

        public void ChangeFocus(Focus focus)
        {
            if (focus == Focus.Pointing)
            {
                Image_Pointing.gameObject.SetActive(true);
                Image_Moving.gameObject.SetActive(false);
            }
            else if (focus == Focus.Moving)
            {
                Image_Pointing.gameObject.SetActive(false);
                Image_Moving.gameObject.SetActive(true);
            }
            else
            {
                // Any other Focus value hides both images.
                Image_Pointing.gameObject.SetActive(false);
                Image_Moving.gameObject.SetActive(false);
            }
        }
    }
}
