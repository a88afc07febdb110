/*
 * The seven colours a CubeMapper face quarter can take; FaceColor stores four of them.
 */
namespace DralaTix.Game.CubeMapper
{
    public enum ColorEnum
    {
        Red,
        Green,
        Blue,
        Yellow,
        Orange,
        Teal,
        Purple
    }
}
