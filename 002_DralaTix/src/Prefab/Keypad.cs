/*
 * A numeric entry pad that keeps the typed number as the display text. It has a digit limit, a
 * sign toggle and a clear action. Each accepted digit plays a click and raises OnChanged with the
 * parsed value, and Click_Apply raises OnApply with the same value. Every input method returns
 * immediately while Activated is false.
 */
using UnityEngine;
using DralaTix.UnityEventExtend;
using DralaTix.Core;

namespace DralaTix.Prefab
{
    public class Keypad : MonoBehaviour
    {
        public RectTransform RectT;
        public TMPro.TextMeshProUGUI Text_Display;
        public int MaxNumberCount = 4;
        public bool Activated = true;
        public UnityEventInt OnApply;
        public UnityEventInt OnChanged;

        bool isPositive = true;

        /// <summary>
        /// An empty display or a lone "-" reads as 0; anything else is parsed with int.Parse.
        /// </summary>
        public int GetNumber
        {
            get
            {
                if (Text_Display.text.Length == 0) return 0;
                if (Text_Display.text.Length == 1 && Text_Display.text[0] == '-') return 0;
                return int.Parse(Text_Display.text);
            }
        }
        public void Click_Apply()
        {
            if (!Activated) return;
            OnApply.Invoke(GetNumber);
        }

        public void AddNumber(int number)
        {
            if (!Activated) return;
            // Once the display starts with '0', no further digits are accepted, so zero never
            // gains digits after it. The length limit counts the minus sign, so MaxNumberCount 4
            // allows "-123".
            if (Text_Display.text.Length > 0 && Text_Display.text[0] == '0') return;
            if (Text_Display.text.Length >= MaxNumberCount) return;
            // Typing 0 after a lone "-" drops the sign, giving "0".
            if (Text_Display.text == "-" && number == 0) Text_Display.text = string.Empty;
            Text_Display.text += number.ToString();
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);
            OnChanged.Invoke(GetNumber);
        }

        public void Click_PositiveNegative()
        {
            if (!Activated) return;
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Click);

            // Empty and "-" toggle into each other. For a typed number, the parsed value is
            // negated and written back, and isPositive tracks the current sign.
            if (Text_Display.text == string.Empty)
            {
                Text_Display.text = "-";
                isPositive = false;
            }
            else if (Text_Display.text == "-")
            {
                Text_Display.text = string.Empty;
                isPositive = true;
            }
            else
            {
                // "0" has no negative form, so the press changes nothing, although the click sound
                // has already played.
                if (Text_Display.text == "0") return;
                int negatedNumber = -GetNumber;
                isPositive = !isPositive;
                if (negatedNumber == 0 && !isPositive) Text_Display.text = "-"; // '-' is for negative '-0'
                else Text_Display.text = negatedNumber.ToString();
            }
        }

        /// <summary>
        /// Only the text is reset; OnChanged is not raised and isPositive keeps its value.
        /// </summary>
        public void Clear()
        {
            if (!Activated) return;
            SoundManager.Inst.PlaySound(SoundManager.Inst.Prefabs_Click.Cancel);
            Text_Display.text = string.Empty;
        }
    }
}
