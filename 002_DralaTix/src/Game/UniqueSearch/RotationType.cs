/*
 * Rotation options, with Static, meaning no rotation, as the default.
 */
namespace DralaTix.Game.UniqueSearch
{
    public enum RotationType
    {
        Static,
        Clockwise,
        CounterClockwise
    }
}
