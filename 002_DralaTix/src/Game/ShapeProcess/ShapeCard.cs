/*
 * Shape card that takes its sprite and colour from the HeadManager arrays at its type index and
 * resets its scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.ShapeProcess
{
    public class ShapeCard : Card
    {
        public Image Image;

        public override void Construct(HeadManager headMGR, int cardType)
        {
            base.Construct(headMGR, cardType);

            this.Image.sprite = this.HeadMGR.Sprite_Shapes[cardType];
            this.Image.color = this.HeadMGR.Sprite_Colors[cardType];

            this.RectT.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
