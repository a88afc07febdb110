/*
 * Axis label for the history chart. It shows the value, or "--" when the value is 0 (as happens
 * when the maximum score is 0), and sets the arrow's width.
 */
using UnityEngine;
using TMPro;
using DralaTix.Misc;

namespace DralaTix.UI.View.gamePage.history
{
    public class Mark : MonoBehaviour
    {
        public RectTransform RectT;

        public TextMeshProUGUI Text_Value;
        public RectTransform RectT_Arrow;

        public void Construct(int value, int arrowWidth)
        {
            if (value != 0)
            {
                Text_Value.text = value.ToString();
            }
            else
            {
                Text_Value.text = "--";
            }

            RectT_Arrow.SetWidth(arrowWidth);
        }

    }
}
