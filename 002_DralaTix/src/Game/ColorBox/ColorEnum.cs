/*
 * The three colour values a ButtonBox can carry: Red, Green and Blue.
 */
namespace DralaTix.Game.ColorBox
{
    public enum ColorEnum
    {
        Red,
        Green,
        Blue
    }
}
