/*
 * A clickable colour tile. Construct stores its colour enum and click callback, paints the tile
 * and animates it in through ShowHide. ChangeToWhite and ChangeToColor swap the image colour and
 * keep IsShowingColor in step with it. HideAndDestroy destroys the object only once the hide
 * animation's callback fires.
 */
using System;
using DralaTix.GameMisc;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.ColorBox
{
    /// <summary>
    /// A box of the button grid: shows its colour, turns white, shows its colour again when clicked.
    /// </summary>
    public class ButtonBox : MonoBehaviour
    {
        public Image Image;
        public ShowHide ShowHide;

        public ColorEnum ColorE { get; private set; }
        public bool IsShowingColor { get; private set; }

        private Action<ButtonBox> onClick;

        public void Construct(ColorEnum colorE, Color color, Action<ButtonBox> onClick)
        {
            ColorE = colorE;
            this.onClick = onClick;
            ChangeToColor(color);

            ShowHide.Show();
        }

        public void Click()
        {
            // Construct must have run first, because onClick is only set there.
            onClick(this);
        }

        public void ChangeToWhite()
        {
            Image.color = Color.white;
            IsShowingColor = false;
        }

        public void ChangeToColor(Color color)
        {
            Image.color = color;
            IsShowingColor = true;
        }

        public void HideAndDestroy()
        {
            ShowHide.Hide(() => Destroy(gameObject));
        }
    }
}
