/*
 * Sets the slider label for difficulty values 1 to 3, in Chinese or English depending on
 * CoreManager.Inst.IsChineseVersion.
 */
using UnityEngine;
using DralaTix.Prefab;
using DralaTix.Core;

namespace DralaTix.Game.DonutPacker
{
    public class SliderTextDifficulty : MonoBehaviour
    {
        public SliderText SliderText;

        public void OnSliderTextChanged(int value)
        {
            // Set Text
            switch (value)
            {
                case 1: SliderText.Text.text = CoreManager.Inst.IsChineseVersion ? "易" : "Difficulty: Easy"; break;
                case 2: SliderText.Text.text = CoreManager.Inst.IsChineseVersion ? "普通" : "Difficulty: Medium"; break;
                case 3: SliderText.Text.text = CoreManager.Inst.IsChineseVersion ? "困難" : "Difficulty: Hard"; break;
                // Any value outside 1 to 3 throws, so the slider range must stay within these
                // cases.
                default: throw new System.ArgumentException("No other level");
            }
        }
    }
}
