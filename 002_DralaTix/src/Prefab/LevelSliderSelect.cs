/*
 * Shows a level label that follows a slider. Setting CurLevel rewrites the label as StartString, a
 * space and the number. Construct sets the maximum, locks the slider when there is only one level,
 * and moves the slider to the current level. The slider's change callback truncates its float
 * value to an int.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Prefab
{
    public class LevelSliderSelect : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI Text;
        public Slider Slider;
        public string StartString = "Level";

        protected int curLevel;
        public virtual int CurLevel
        {
            get { return curLevel; }
            set
            {
                curLevel = value;
                Text.text = StartString + " " + curLevel;
            }
        }
        public int MaxLevel { get; private set; }

        public void Construct(int curLevel, int maxLevel)
        {
            MaxLevel = maxLevel;
            // CurLevel is assigned before the slider values, so the label is updated even if
            // setting Slider.value triggers OnSliderChange.
            if (MaxLevel == 1) Slider.interactable = false;
            CurLevel = curLevel;
            Slider.maxValue = maxLevel;
            Slider.value = CurLevel;
        }

        public void OnSliderChange(float level)
        {
            CurLevel = (int)level;
        }
    }
}
