/*
 * Shows the percentile result. It hides the loading icon, then on success shows "--" for -1 or
 * tweens the bar and text from 0 up to percent/100 over 0.5 s. On failure it shows the error image
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DralaTix.Prefab;
using DralaTix.Misc;

namespace DralaTix.UI.View.gamePage
{
    public class PercentileRankBar : MonoBehaviour
    {
        public Bar Bar;
        public TextMeshProUGUI Text_Value;

        public GameObject LoadingIcon;
        public Image Image_Error;

        public void Construct(bool success, int percent)
        {
            LoadingIcon.gameObject.SetActive(false);

            if (success)
            {
                Text_Value.gameObject.SetActive(true);
                if (percent == -1)
                {
                    Text_Value.text = "--";
                }
                else
                {
                    LeanTween.value(Bar.gameObject, (float _percent) =>
                    {
                        Bar.SetValue(_percent);
                        // The tween runs on a 0 to 1 fraction, so the text multiplies by 100 and
                        // truncates; e.g. 89 tweens to 0.89.
                        Text_Value.text = ((int)(_percent * 100)).ToString() + "%";
                    }, 0, (float)percent / 100f, 0.5f).setEase(LeanTweenType.easeOutQuad);
                }
            }
            else
            {
                Image_Error.gameObject.SetActive(true);
            }

        }
    }
}
