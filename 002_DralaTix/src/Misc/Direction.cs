/*
 * Four grid directions; MirrorAxisExt.Turn and MoonTable treat Up as Y plus one.
 */
namespace DralaTix.Misc
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }
}
