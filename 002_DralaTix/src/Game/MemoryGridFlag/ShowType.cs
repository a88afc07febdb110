/*
 * The same states as MemoryGrid's ShowType, plus an extra Walk state.
 */
namespace DralaTix.Game.MemoryGridFlag
{
    public enum ShowType
    {
        Hide,
        Normal,
        Correct,
        AllCorrect,
        InCorrect,
        Walk
    }
}
