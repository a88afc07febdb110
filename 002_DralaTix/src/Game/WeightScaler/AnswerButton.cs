/*
 * Runs one answer choice in the puzzle UI: Construct binds it to an item's sprite and the game
 * manager and shows it. LeanTween then slides it to new positions or tints it green or red after a
 * pick. HideAndDestroy destroys the object only when the hide animation's callback runs.
 */
using DralaTix.GameMisc;
using DralaTix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.WeightScaler
{
    public class AnswerButton : MonoBehaviour
    {
        /// <summary>
        /// These are set from outside; Construct uses Image and ShowHide, so they must be set
        /// before it runs.
        /// </summary>
        [HideInInspector] public ShowHide ShowHide;
        [HideInInspector] public RectTransform RectT;
        [HideInInspector] public Button Button;
        [HideInInspector] public Image Image;
        [HideInInspector] public ItemID ItemID;
        [HideInInspector] public DragItem DragItem;

        public GameManager GameMGR { get; private set; }

        public void Construct(GameManager gameMGR, ItemID itemID)
        {
            this.ItemID = itemID;
            this.Image.sprite = itemID.Sprite;
            this.GameMGR = gameMGR;
            this.ShowHide.Show();
        }

        public void TweenToPosition(Vector2 anchoredPos)
        {
            // Moves from the current anchored position to the target over half a second, easing
            // out.
            LeanTween.value
                (
                    this.gameObject,
                    (Vector3 pos) => { this.RectT.anchoredPosition = pos; },
                    this.RectT.anchoredPosition,
                    anchoredPos,
                    .5f
                ).setEase(LeanTweenType.easeOutQuad);
        }

        /// <summary>
        /// Fades from the current color to green for a correct answer or red for a wrong one over
        /// half a second.
        /// </summary>
        public void TweenToColorClick(bool correct)
        {
            LeanTween.value
                (
                    this.gameObject, 
                    (Color color) =>
                    {
                        this.Button.image.color = color;
                    },
                    this.Button.image.color,
                    correct ? new Color(54f / 255f, 202f / 255f, 54f / 255f, 1) : new Color(202f / 255f, 54f / 255f, 54f / 255f, 1),
                    .5f
                ); ;
        }
        

        public void HideAndDestroy()
        {
            this.ShowHide.Hide(
                () =>
                {
                    Destroy(this.gameObject);
                });
        }
    }
}
