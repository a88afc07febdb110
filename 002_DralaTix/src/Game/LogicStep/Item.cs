/*
 * One number cell of the ladder. Construct shows either a known number or a gray "?" for a hidden
 * one. SetValue later reveals the number with a size animation and a green or red tint. All colour
 * changes go through one 0.3 s tween of the image's RGB.
 */
namespace DralaTix.Game.LogicStep {
    using DralaTix.Misc;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    
    /// <summary>
    /// Item in ladder. One width alignment with other items.
    /// </summary>
    public class Item : MonoBehaviour
    {
        public RectTransform RectT;
        public Text Text;
        public Nullable<int> Value;
        public Animator Animator;
        public Image Image;

        public void Construct(Nullable<int> value, float posY, float height)
        {
            Value = value;

            // A null value marks a hidden item that the player must answer.
            if (!Value.HasValue)
            {
                Text.text = "?";
                Image.color = new Color(0.5f, 0.5f, 0.5f, 1); // gray color by default
            }
            else
            {
                Text.text = value.Value.ToString();
            }
            
            RectT.SetHeight(height);
            RectT.SetPosYAnchor(posY);
        }

        public void SetValue(int value, bool correct)
        {
            Value = value;
            Text.text = value.ToString();

            // Plays the highlight animation each time a number is revealed.
            Animator.SetTrigger("SizeHighlight");

            // Green for a correct answer, red for a wrong or unanswered one.
            TweenImageColor((correct) ? new Vector3(0.22f, 0.855f, 0.33f) : new Vector3(0.949f, 0.1686f, 0.1686f));
        }

        public void TweenImageColor(Vector3 _color)
        {
            // Tweens from the current RGB to the target, always with alpha 1, so overlapping calls
            // simply restart from whatever colour is showing.
            LeanTween.value(gameObject, (Vector3 color) => { Image.color = new Color(color.x, color.y, color.z, 1); }, new Vector3(Image.color.r, Image.color.g, Image.color.b), _color, 0.3f);
        }

        public void TurnWhite()
        {
            TweenImageColor(new Vector3(1, 1, 1));
        }
    }
}
