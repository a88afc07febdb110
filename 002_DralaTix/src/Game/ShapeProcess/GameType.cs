/*
 * Two game variants, with Shapes as the default zero value.
 */
namespace DralaTix.Game.ShapeProcess
{
    public enum GameType
    {
        Shapes,
        SpatialTable
    }
}
