/*
 * Two focus options, with Pointing as the default zero value.
 */
namespace DralaTix.Game.PointOrMove
{
    public enum Focus
    {
        Pointing,
        Moving
    }
}
