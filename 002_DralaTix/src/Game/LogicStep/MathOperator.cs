/*
 * The four arithmetic operators, plus None as the default zero value.
 */
namespace DralaTix.Game.LogicStep
{
    public enum MathOperator
    {
        None,
        Addition,
        Subtraction,
        Multiply,
        Division
    }
}
