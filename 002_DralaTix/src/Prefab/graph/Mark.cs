/*
 * An axis label; Construct places it at an anchored position and sets its text, and Graph calls it
 * again each time the label is reused.
 */
using UnityEngine;

namespace DralaTix.Prefab.graph
{
    public class Mark : MonoBehaviour
    {
        public RectTransform RectT;
        public TMPro.TextMeshProUGUI Text;

        public void Construct(Vector2 anchorPos, string text)
        {
            RectT.anchoredPosition = anchorPos;
            Text.text = text;
        }
    }
}
