/*
 * Drives one arithmetic box in the MathUp game. Construct stores the two operands and the
 * operator, paints the matching sprite and background color, grows the box from nothing and then
 * tweens it upward. If the upward tween completes, the onBoxLeak callback supplied by the game
 * manager fires. SuccessAnimate and FailAnimate set isDying, cancel the climb, shrink the box and
 * destroy its GameObject. Result gives the answer that the player's input is compared against.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using DralaTix.Misc;

namespace DralaTix.Game.MathUp
{
    public class Box : MonoBehaviour
    {
        public int Num1 { get; private set; }
        public int Num2 { get; private set; }
        public MathOperator MathOperator { get; private set; }
        /// <summary>
        /// Computed from the operands on every read; division is C# integer division, so 7 and 2
        /// give 3.
        /// </summary>
        public int Result
        {
            get
            {
                switch (MathOperator)
                {
                    case MathOperator.Addition: return Num1 + Num2;
                    case MathOperator.Subtraction: return Num1 - Num2;
                    case MathOperator.Division: return Num1 / Num2;
                    case MathOperator.Multiplication: return Num1 * Num2;
                    default: throw new System.ArgumentException("no other operator");
                }
            }
        }

        public RectTransform RectT;
        public TextMeshProUGUI Text_Num1;
        public TextMeshProUGUI Text_Num2;
        public Image Image_BG;
        public Image Image_MathOp;
        public _BoxColors BoxColors;
        public _MathOperatorSprites MathOperatorSprites;

        System.Action onBoxLeak;

        [Serializable]
        public class _BoxColors
        {
            public Color Addition;
            public Color Subtraction;
            public Color Multiplication;
            public Color Division;
        }

        [Serializable]
        public class _MathOperatorSprites
        {
            public Sprite Addition;
            public Sprite Subtraction;
            public Sprite Multiplication;
            public Sprite Division;
        }

        /// <summary>
        /// Pump-up and climb run in sequence, because TweenToTop is started only from the pump
        /// tween's completion callback.
        /// </summary>
        public void Construct(int num1, int num2, MathOperator mathOperator, float pumpTime, float moveTimeToTop, float parentHeight,
            System.Action onBoxLeak)
        {
            Num1 = num1;
            Num2 = num2;
            MathOperator = mathOperator;
            this.onBoxLeak = onBoxLeak;
            UpdateUI();
            PumpBoxUp(pumpTime,
                () => TweenToTop(parentHeight, moveTimeToTop)
                );
        }

        void PumpBoxUp(float pumpTime, System.Action onDone)
        {
            // The bottom-center pivot makes the box grow upward from its spawn point, and
            // easeOutBack briefly overshoots full size.
            RectT.pivot = new Vector2(0.5f, 0);
            LeanTween.value(gameObject, delegate (float value)
            {
                RectT.localScale = new Vector3(value, value, 1);
            }, 0, 1, pumpTime).setEase(LeanTweenType.easeOutBack).setOnComplete(onDone);
        }

        LTDescr lt_Move;
        bool isDying = false;
        void TweenToTop(float moveHeight, float moveTimeToSpikes)
        {
            // Also reached through the pump callback after the box may already be dying; this
            // early return leaves lt_Move unset.
            if (isDying) return;
            float startHeight = RectT.anchoredPosition.y;
            // moveHeight is the folder height minus the box height, as passed by the game manager.
            // For a 1000-high folder and a 100-high box starting at y 0, the box climbs to 0 + 900
            // - 50 = 850.
            float endHeight = startHeight + moveHeight - RectT.rect.height / 2;

            lt_Move = LeanTween.value(gameObject, delegate(float posY)
            {
                // Stops position writes once a success or fail animation has begun.
                if (isDying) return;
                RectT.SetPosYAnchor(posY);
            }, startHeight, endHeight, moveTimeToSpikes).setOnComplete(
                    ()=> onBoxLeak()
                );
        }

        /// <summary>
        /// Any operator outside the four cases throws, as Result does.
        /// </summary>
        void UpdateUI()
        {
            Text_Num1.text = Num1.ToString();
            Text_Num2.text = Num2.ToString();

            switch (MathOperator)
            {
                case MathOperator.Addition:
                    Image_MathOp.sprite = MathOperatorSprites.Addition;
                    Image_BG.color = BoxColors.Addition;
                    break;
                case MathOperator.Subtraction:
                    Image_MathOp.sprite = MathOperatorSprites.Subtraction;
                    Image_BG.color = BoxColors.Subtraction;
                    break;
                case MathOperator.Multiplication:
                    Image_MathOp.sprite = MathOperatorSprites.Multiplication;
                    Image_BG.color = BoxColors.Multiplication;
                    break;
                case MathOperator.Division:
                    Image_MathOp.sprite = MathOperatorSprites.Division;
                    Image_BG.color = BoxColors.Division;
                    break;
                default:
                    throw new System.ArgumentException("No other MathOperator");
            }
        }

        public float RotateSpeed;
        bool shallRotate;
        void Update()
        {
            // Rotation in degrees per second, switched on only by the success animation.
            if (shallRotate) RectT.Rotate(0, 0, RotateSpeed * Time.deltaTime);
        }

        public void SuccessAnimate()
        {
            isDying = true;
            if (lt_Move != null) lt_Move.cancel();
            shallRotate = true;
            // Recentering the pivot makes the spin and shrink happen around the box's middle
            // without moving it on screen.
            RectT.SetPivotAndKeepUIPosition(new Vector2(0.5f, 0.5f));

            LeanTween.value(gameObject, delegate (float value)
            {
                RectT.localScale = new Vector3(value, value, value);
            }, 1, 0, 0.6f).setOnComplete(()=> Destroy(gameObject));
        }

        public void FailAnimate()
        {
            isDying = true;
            if (lt_Move != null) lt_Move.cancel();
            LeanTween.value(gameObject, delegate (float value)
            {
                // Failure squashes the box horizontally to zero over 0.5 s before destroying it.
                RectT.localScale = new Vector3(value, 1, 1);
            }, 1, 0, 0.5f).setOnComplete(()=> Destroy(gameObject));
        }

        public void StopMoving()
        {
            // Halts the climb without setting isDying.
            lt_Move.cancel();
        }
    }
}
