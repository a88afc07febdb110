/*
 * Inspector-assigned sprite for each math operator, serialized inline in its owner. GetSprite maps
 * each of the four MathOperator values to its field and throws ArgumentException for any other
 * value.
 */
using System;
using UnityEngine;

namespace DralaTix.Game.LogicStep
{
    [Serializable]
    public class MathOperatorSprites
    {
        public Sprite GetSprite(MathOperator mathOperator)
        {
            switch (mathOperator)
            {
                case MathOperator.Addition:
                    return this.Addition;
                case MathOperator.Subtraction:
                    return this.Subtraction;
                case MathOperator.Multiply:
                    return this.Multiply;
                case MathOperator.Division:
                    return this.Division;
                default:
                    throw new ArgumentException("No other operator");
            }
        }

        public Sprite Addition;

        public Sprite Subtraction;

        public Sprite Multiply;

        public Sprite Division;
    }
}
