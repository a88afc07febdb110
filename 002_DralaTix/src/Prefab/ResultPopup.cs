/*
 * Sets up a popup that shows a correct or incorrect icon, or a bonus multiplier, and passes the
 * display time and any early close on to PopupAndDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.Prefab
{
    public class ResultPopup : MonoBehaviour
    {
        public RectTransform RectT;
        public PopupAndDestroy PopupAndDestroy;
        public Image Image_BG;
        public Image Image_Icon;
        public TextMeshProUGUI Text;

        public Sprite Sprite_Correct;
        public Sprite Sprite_InCorrect;

        public Color Color_Correct;
        public Color Color_InCorrect;

        void Awake()
        {
            // Starts with zero X and Y scale, so nothing is visible until something scales it up.
            RectT.localScale = new Vector3(0, 0, 1);
        }

        public void Construct(bool isCorrect, float timeStay)
        {
            PopupAndDestroy.Time_Stay = timeStay;
            Image_Icon.gameObject.SetActive(true);

            if (isCorrect)
            {
                Image_Icon.sprite = Sprite_Correct;
                Image_BG.color = Color_Correct;
            }
            else
            {
                Image_Icon.sprite = Sprite_InCorrect;
                Image_BG.color = Color_InCorrect; ;
            }
        }

        public void ConstructBonus(int bonusCount, float timeStay)
        {
            // Shows one more than the count passed in, so 1 becomes "x2".
            bonusCount++;

            PopupAndDestroy.Time_Stay = timeStay;
            // The bonus popup always uses the correct color and turns on the text, not the icon.
            Image_BG.color = Color_Correct;
            Text.gameObject.SetActive(true);
            Text.text = "x" + bonusCount;
        }

        public void DestroyNow()
        {
            PopupAndDestroy.DestroyNow();
        }
    }
}
