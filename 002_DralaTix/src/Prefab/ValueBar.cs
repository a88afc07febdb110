/*
 * Draws a bar filled to a stored ratio by pulling its right edge in from the background's width.
 * The label shows the raw value rounded up, and tweens drive the bar through UpdateBar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.Prefab {
	[ExecuteInEditMode]
	public class ValueBar : UIBehaviour {
		public RectTransform Outline;
		public RectTransform Background;
		public RectTransform Bar;
		public TextMeshProUGUI Text_TimeBack;

		public int OutlineThickness;

		public float CurValue;

		public void UpdateBar(float curVal, float totalVal) {
			// totalVal must be non-zero. The label shows the raw value rounded up, so 2.1 displays
			// as 3.
			CurValue = curVal / totalVal;
			float backWidth = Background.rect.width;
			// OutlineThickness pushes it away from the outline
			float v = -OutlineThickness - (1-CurValue) * backWidth;
			Bar.offsetMax = new Vector2(v, Bar.offsetMax.y);
			Text_TimeBack.text = Mathf.CeilToInt(curVal).ToString();
		}

		public void TweenToFull(float curVal, float maxVal, float time) {
			LeanTween.value(gameObject, (float value) => {
				UpdateBar(value, maxVal);
			}, curVal, maxVal, time);
		}

		public void TweenToFull(float maxVal, float time) {
			// Rebuilds the raw value from the stored ratio, so the tween starts where the bar
			// currently is.
			TweenToFull(CurValue * maxVal, maxVal, time);
		}

		protected override void OnRectTransformDimensionsChange() {
			float backWidth = Background.rect.width;
			float v = -OutlineThickness - (1 - CurValue) * backWidth;
			Bar.offsetMax = new Vector2(v, Bar.offsetMax.y);
		}
	}
}
