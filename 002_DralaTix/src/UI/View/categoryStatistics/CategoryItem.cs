/*
 * One row of the statistics panel: a bar and a percentage label for one GameCategory. SetPercent
 * pops the label in and counts the bar and text up from 0. SetToDefault blanks both, and size
 * changes reposition the panel and name from the row height.
 */
using DralaTix;
using DralaTix.Misc;
using DralaTix.Prefab;
using BrainPacket.Mid;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DralaTix.UI.View.categoryStatistics
{
    [ExecuteInEditMode]
    public class CategoryItem : UIBehaviour
    {
        public RectTransform RectT;
        public RectTransform LeftCircle;
        public RectTransform Panel;

        public DralaTix.Prefab.Bar Bar;
        public TextMeshProUGUI Text_PercentileRank;
        public TextMeshProUGUI Text_Name;

        public GameCategory GameCategory;

        public void SetPercent(int percent)
        {
            Text_PercentileRank.text = string.Empty;

            Text_PercentileRank.gameObject.SetActive(true);
            // The target scale is read before the next statement zeroes it, so the label grows
            // from 0 back to the scale it had at this call.
            LeanTween.value(gameObject, (float _value) =>
            {
                Text_PercentileRank.gameObject.transform.localScale = new Vector3(_value, _value, _value);
            }, 0, Text_PercentileRank.gameObject.transform.localScale.x, 0.5f).setEase(LeanTweenType.easeOutBack);
            Text_PercentileRank.gameObject.transform.localScale = new Vector3(0, 0, 0);

            TweenToValue(percent);
        }
        private void TweenToValue(int percent)
        {
            // Counts from 0 to percent in 0.5 s. For example, 73 moves the bar from 0 to 0.73
            // while the text shows the truncated value, ending at "73%".
            LeanTween.value(gameObject, (float value) =>
            {
                Bar.SetValue(value / 100);
                Text_PercentileRank.text = ((int)value).ToString() + "%";
            }, 0, percent, 0.5f).setEase(LeanTweenType.easeOutQuad);
        }

        public void SetToDefault()
        {
            Text_PercentileRank.text = string.Empty;
            Bar.SetValue(0);
        }
        protected override void OnRectTransformDimensionsChange()
        {
            // Offsets follow the row height. For example, height 100 puts the panel's left edge at
            // 48 and the name's at 65.
            Panel.SetOffsetLeft(RectT.rect.height / 2 - 2);
            Text_Name.rectTransform.SetOffsetLeft((RectT.rect.height * 1.3f) / 2);
        }
    }

}
