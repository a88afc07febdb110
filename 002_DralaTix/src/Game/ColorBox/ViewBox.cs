/*
 * Coloured box view that records its ColorEnum, tints its Image and plays its show animation.
 * HideAndDestroy removes the object right away if layer 0 is already in the Hide state. Otherwise
 * it destroys the object in the hide callback.
 */
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.ColorBox
{
    public class ViewBox : MonoBehaviour
    {
        public Image Image;
        public ShowHide ShowHide;

        public ColorEnum ColorE { get; private set; }

        public void Construct(ColorEnum colorE, Color color)
        {
            ColorE = colorE;
            Image.color = color;

            ShowHide.Show();
        }

        public void HideAndDestroy()
        {
            if (ShowHide.Animator.GetCurrentAnimatorStateInfo(0).IsName("Hide"))
            {
                Destroy(gameObject);
            }
            else
                ShowHide.Hide(() => Destroy(gameObject));
        }
        public void Hide()
        {
            ShowHide.Hide();
        }
    }
}
