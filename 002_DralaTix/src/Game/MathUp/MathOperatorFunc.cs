/*
 * Maps each of the four math operators to its printable symbol; any other value throws
 * ArgumentException.
 */
using System;

namespace DralaTix.Game.MathUp
{
    public static class MathOperatorFunc
    {
        public static string GetString(MathOperator mathOperator)
        {
            switch (mathOperator)
            {
                case MathOperator.Addition: return "+";
                case MathOperator.Subtraction: return "-";
                case MathOperator.Division: return "/";
                case MathOperator.Multiplication: return "*";
                default: throw new ArgumentException("No other operator");
            }
        } 
    }
}
