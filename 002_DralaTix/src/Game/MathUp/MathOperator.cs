/*
 * The four arithmetic operators, with Addition as the default zero value.
 */
namespace DralaTix.Game.MathUp
{
    public enum MathOperator
    {
        Addition,
        Subtraction,
        Division,
        Multiplication
    }
}
