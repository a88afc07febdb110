/*
 * Displays a level-change badge. The text reads "等级" or "Level " followed by the level, depending
 * on CoreManager's Chinese-version flag. The triangle points up in ColorLevelUp for a level-up, or
 * is rotated 180° in ColorLevelDown for a level-down. Showing and hiding are delegated to
 * ShowHide.
 */
using UnityEngine;
using DralaTix.GameMisc;
using UnityEngine.UI;
using DralaTix.Core;

namespace DralaTix.Prefab
{
    public class LevelUpNote : MonoBehaviour
    {
        public Image Image_Triangle;
        public Text Text;
        public ShowHide ShowHide;
        public Color ColorLevelUp;
        public Color ColorLevelDown;

        public void Show(int level, bool didLevelUp)
        {
            Text.text = ((CoreManager.Inst.IsChineseVersion) ? "等级" : "Level ") + level;
            if (didLevelUp)
            {
                Image_Triangle.rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
                Image_Triangle.color = ColorLevelUp;
            }
            else
            {
                Image_Triangle.rectTransform.localEulerAngles = new Vector3(0f, 0f, 180f);
                Image_Triangle.color = ColorLevelDown;
            }
            ShowHide.Show();
        }
        public void Hide()
        {
            ShowHide.Hide();
        }
    }
}
