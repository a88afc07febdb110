/*
 * Spatial card that moves MainDot onto the dot slot at its type index, copying position and
 * anchors and zeroing offsets, and hides that slot; OnDespawned shows the slot again using the
 * stored cardIndex.
 */
using UnityEngine;

namespace DralaTix.Game.ShapeProcess
{
    public class SpatialCard : Card
    {
        public RectTransform[] DotRects;
        public RectTransform MainDot;

        public override void Construct(HeadManager headMGR, int cardType)
        {
            base.Construct(headMGR, cardType);

            this.MainDot.localPosition = this.DotRects[cardType].localPosition;
            this.MainDot.anchorMax = this.DotRects[cardType].anchorMax;
            this.MainDot.anchorMin = this.DotRects[cardType].anchorMin;
            this.MainDot.offsetMin = new Vector2(0, 0);
            this.MainDot.offsetMax = new Vector2(0, 0);
            this.DotRects[cardType].gameObject.SetActive(false);
        }

        private void OnDespawned()
        {
            this.DotRects[this.cardIndex].gameObject.SetActive(true);
        }
    }
}
