/*
 * Nine colour values for ColorMadness, with White as the default zero.
 */
namespace DralaTix.Game.ColorMadness
{
    public enum ColorEnum
    {
        White,
        Black,
        Blue,
        Purple,
        Red,
        Orange,
        Yellow,
        Green,
        Teal
    }
}
