/*
 * A reduced digit pad: digits are appended while IsActivated is true, up to MaxNumberCount, and
 * each accepted digit raises OnChanged with the parsed value. Clear and SetActivate work
 * regardless of IsActivated.
 */
using UnityEngine;
using DralaTix.UnityEventExtend;
using DralaTix.Core;

namespace DralaTix.Prefab
{
    public class KeypadLight : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI Text_Display;
        public bool IsActivated;
        public int MaxNumberCount = 4;
        public UnityEventInt OnChanged;

        /// <summary>
        /// Parses the display text directly, so it expects at least one digit.
        /// </summary>
        public int GetNumber { get { return int.Parse(Text_Display.text); } }

        #region OnChanged
        public void AddNumber(int number)
        {
            if (!IsActivated) return;
            // Zero is rejected only as the first digit, which keeps the number free of leading
            // zeros.
            if (number == 0 && Text_Display.text == string.Empty) return;
            if (Text_Display.text.Length >= MaxNumberCount) return;
            Text_Display.text += number.ToString();
            OnChanged.Invoke(GetNumber);
        }
        #endregion

        public void Clear()
        {
            Text_Display.text = string.Empty;
        }

        public void SetActivate(bool isActivated)
        {
            this.IsActivated = isActivated;
        }
    }
}
