/*
 * Places one history bar horizontally and grows its top anchor from 0 to percent. The tween lasts
 * percent × 0.5 s, so taller bars take longer: 0.8 takes 0.4 s. Resetting the top offset each step
 * keeps the bar's edge on its anchor.
 */
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Misc;

namespace DralaTix.UI.View.gamePage.history
{
    public class Bar : MonoBehaviour
    {
        public RectTransform RectT;


        public void Construct(float posX, float percent)
        {
            RectT.SetPosXAnchor(posX);

            LeanTween.value(gameObject, (float anchorMaxY) =>
            {
                RectT.anchorMax = new Vector2(1, anchorMaxY);
                RectT.SetOffsetTop(0);
            }, 0, percent, percent * 0.5f).setEase(LeanTweenType.easeOutQuad);
        }
    }
}
