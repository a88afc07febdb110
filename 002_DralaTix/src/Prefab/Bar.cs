using UnityEngine;

namespace DralaTix.Prefab
{
    /// <summary>
    /// Horizontal bar filled from the left.
    /// </summary>
    public class Bar : MonoBehaviour
    {
        public RectTransform Fill;

        /// <summary>
        /// value: 0..1
        /// </summary>
        public void SetValue(float value)
        {
            Fill.anchorMax = new Vector2(Mathf.Clamp01(value), Fill.anchorMax.y);
        }
    }
}
