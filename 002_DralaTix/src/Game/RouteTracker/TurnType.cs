/*
 * Three route turn kinds, with Straight as the default value.
 */
namespace DralaTix.Game.RouteTracker
{
    public enum TurnType
    {
        Straight,
        Turn,
        ZigZag
    }
}
