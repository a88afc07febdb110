/*
 * Shows one operator between two ladder rows: Construct fills in the number, colour, operator
 * sprite and height, places the item just off the canvas on one side, and then slides it toward
 * the centre.
 */
namespace DralaTix.Game.LogicStep {
    using DralaTix.Misc;
    using UnityEngine;
    using UnityEngine.UI;
    
    /// <summary>
    /// DifferItem are the items including addition/subtraction/multiplication/division with number separating top/bottom items.
    /// </summary>
    public class DifferItem : MonoBehaviour
    {
        public GameManager GameMGR;
        public RectTransform RectT;
        public Text Text;
        public Image Image_Color;
        public Image Image_Operator;

        public void Construct(GameManager gameMGR, int number, float height, Color color, Sprite operatorSprite, float posY, bool spawnFromLeft, float itemWidth)
        {
            GameMGR = gameMGR;

            // Only the magnitude is shown: Ladder turns a negative addition into a subtraction
            // before calling this, so the operator sprite carries the sign.
            Text.text = Mathf.Abs(number).ToString();
            RectT.SetHeight(height);
            Image_Color.color = color;
            Image_Operator.sprite = operatorSprite;

            RectT.SetPosYAnchor(posY);
            // Starts just outside the canvas, on the side the item flies in from.
            RectT.SetOuterScreenPosition(spawnFromLeft ? Direction.Left : Direction.Right, gameMGR.HeadMGR.Canvas.GetComponent<RectTransform>().GetSize());

            // Slides over 0.5 s to half an item width left or right of centre, so operators from
            // the two sides end up offset from the rows they sit between.
            LeanTween.value(gameObject, (float posX) => { RectT.SetPosXAnchor(posX); }, RectT.anchoredPosition.x, spawnFromLeft ? -itemWidth / 2 : itemWidth / 2, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }
}
