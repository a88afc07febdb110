using TMPro;
using UnityEngine;

namespace DralaTix.Misc
{
    public static class TMP_TextExt
    {
        /// <summary>
        /// The size the text takes in its rect: the rect's width, and the height of its lines wrapped at that width
        /// (a glyph taken as half the font size wide, a line as 1.2 times the font size high).
        /// </summary>
        public static Vector2 GetTextRectSize(this TMP_Text text)
        {
            float width = text.rectTransform.rect.width;
            int charsPerLine = Mathf.Max(1, Mathf.FloorToInt(width / (text.fontSize * 0.5f)));

            int lineCount = 0;
            foreach (string line in text.text.Split('\n'))
            {
                lineCount += Mathf.Max(1, Mathf.CeilToInt((float)line.Length / charsPerLine));
            }

            return new Vector2(width, lineCount * text.fontSize * 1.2f);
        }
    }
}
