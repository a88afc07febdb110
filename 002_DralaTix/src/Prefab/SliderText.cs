/*
 * Shows an integer slider whose label is a language-dependent prefix plus the value, and limits
 * the selectable values to a sub-range drawn by a constraint image. Construct sets the range and
 * the starting value. Slider changes are expected to reach CurValue through OnSliderChange. Each
 * valid value is stored, displayed and passed on through OnValueChange.
 */
using UnityEngine;
using UnityEngine.UI;
using DralaTix.Core;
using TMPro;
using DralaTix.UnityEventExtend;
using DralaTix.Misc;

namespace DralaTix.Prefab {
	public class SliderText : MonoBehaviour {
		public int MaxValue {get; private set;}
		public int MinConstraintValue, MaxConstraintValue;

		public Image Image_Constraint;
		public TextMeshProUGUI Text;
		public Slider Slider;

		public string StartString = "Level";
		public string StartStringChinese = "級別";

		public UnityEventInt OnValueChange;

		protected int curValue;
		public virtual int CurValue {
			get { return curValue; }
			set {
				// A value outside the constraint is not stored. The slider is moved to the nearest
				// allowed value instead, so 7 with a constraint of 1..5 sets the slider to 5.
				if (value < MinConstraintValue || value > MaxConstraintValue) {
					Slider.value = Mathf.Clamp(value, MinConstraintValue, MaxConstraintValue);
				}else{
					curValue = value;
					Text.text = (CoreManager.Inst.IsChineseVersion ? StartStringChinese : StartString) + " " + curValue;
					OnValueChange.Invoke(value);
				}
			}
		}

		void Start() {
			OnAllowedValueChanged();
		}

		public void Construct(int curValue, int maxValue) {
			Construct(curValue, maxValue, 1, maxValue);
		}

		public void Construct(int curValue, int maxValue, int maxConstraintValue) {
			Construct(curValue, maxValue, 0, maxConstraintValue);
		}

		public void Construct(int curValue, int maxValue, int minConstraintValue, int maxConstraintValue) {
			MinConstraintValue = minConstraintValue; MaxConstraintValue = maxConstraintValue;
			MaxValue = maxValue;
			// A maximum of 1 leaves only one possible value, so the slider is locked.
			if (MaxValue == 1)Slider.interactable = false;
			Slider.maxValue = maxValue;

			CurValue = curValue;

			Slider.value = this.CurValue;
			OnAllowedValueChanged();
		}

		public void OnAllowedValueChanged() {
			var maxWidth = Image_Constraint.rectTransform.parent.GetComponent<RectTransform>().rect.width;
			// Maps the constraint onto the track width. With a slider maximum of 10 and a
			// constraint of 1..5, the left offset is 0 and the right offset is minus 5/9 of the
			// width.
			var minRatio = (MinConstraintValue-1) / Mathf.Max(Slider.maxValue-1, 1);
			Image_Constraint.rectTransform.SetOffsetLeft(maxWidth * minRatio);
			var maxRatio = (MaxConstraintValue-1) / Mathf.Max(Slider.maxValue-1, 1);
			Image_Constraint.rectTransform.SetOffsetRight(-(maxWidth * (1-maxRatio)));
		}

		public void OnSliderChange(float level) {
			CurValue = (int)level;
		}
	}
}
