/*
 * Shows one rank value and its change. Construct turns on the value text, change text and arrow
 * image, then colours the arrow with RankThing's colours according to the sign of imageIncrease. A
 * decrease also flips the arrow upside down.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DralaTix.UI.View.gameOver
{
    public class RankItem : MonoBehaviour
    {
        public RankThing RankThing;
        public TextMeshProUGUI Text_Value;
        public TextMeshProUGUI Text_Differ;
        public Image Image_Differ;

        public void Construct (string textValue, string difference, int imageIncrease)
        {
            Text_Value.gameObject.SetActive(true);
            Text_Differ.gameObject.SetActive(true);
            Image_Differ.gameObject.SetActive(true);

            Text_Value.text = textValue;
            Text_Differ.text = difference;
            // Only the sign matters; e.g. -1000 picks the decrease colour and flips the arrow, and
            // 0 picks the neutral colour.
            if (imageIncrease > 0)
            {
                Image_Differ.color = RankThing.Color_Increase;
            }
            else if (imageIncrease < 0)
            {
                Image_Differ.color = RankThing.Color_Decrease;
                Image_Differ.transform.localScale = new Vector3(1, -1, 1);
            }
            else
            {
                Image_Differ.color = RankThing.Color_None;
            }
        }
    }
}
