// Stand-in for TextMesh Pro's TMPro.TMP_Text and TextMeshProUGUI (holds text, colour, font size, auto-size; nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private bool m_enableAutoSizing;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        /// <summary>
        /// Only stored here; TextMesh Pro resizes the font to fit when set.
        /// </summary>
        public bool enableAutoSizing
        {
            get { return m_enableAutoSizing; }
            set { m_enableAutoSizing = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
