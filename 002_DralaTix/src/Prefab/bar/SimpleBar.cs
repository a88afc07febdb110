/*
 * Maps CurValue onto a Bar fill as CurValue / MaxValue. SetValue takes a 0..1 fraction and scales
 * it by MaxValue. TweenToFull uses LeanTween to animate the fill from the current fraction to 1
 * over tweenTime.
 */
using UnityEngine;

namespace DralaTix.Prefab.bar
{
    /// <summary>
    /// Shows CurValue out of MaxValue.
    /// </summary>
    public class SimpleBar : MonoBehaviour
    {
        public Bar Bar;
        public float MaxValue = 1f;

        private float curValue;
        public float CurValue
        {
            get { return curValue; }
            set
            {
                curValue = value;
                Bar.SetValue(curValue / MaxValue);
            }
        }

        public void TweenToFull(float tweenTime)
        {
            LeanTween.value(gameObject, (float value) =>
            {
                Bar.SetValue(value);
            }, curValue / MaxValue, 1f, tweenTime);
            // Set at once while the tween still runs, so CurValue reads full during the animation.
            curValue = MaxValue;
        }

        /// <summary>
        /// value: 0..1
        /// </summary>
        public void SetValue(float value)
        {
            CurValue = value * MaxValue;
        }
    }
}
