/*
 * Names the cube's six faces: top, front, right, bottom, left and back.
 */
namespace DralaTix.Game.CubeMapper
{
    public enum FacePosition
    {
        Top,
        Front,
        Right,
        Bot,
        Left,
        Back
    }
}
