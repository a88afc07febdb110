using UnityEngine;

namespace DralaTix.Misc
{
    public static class ColorExt
    {
        /// <summary>
        /// The text in a rich-text colour tag.
        /// </summary>
        public static string GetColorString(Color color, string text)
        {
            return "<color=#" + ((Color32)color).ColorToHex() + ">" + text + "</color>";
        }

        /// <summary>
        /// "RRGGBBAA"
        /// </summary>
        public static string ColorToHex(this Color32 color)
        {
            return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
        }
    }
}
