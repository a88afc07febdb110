/*
 * Display states of a MemoryGrid cell, with Hide as the default.
 */
namespace DralaTix.Game.MemoryGrid
{
    public enum ShowType
    {
        Hide,
        Normal,
        Correct,
        AllCorrect,
        InCorrect
    }
}
