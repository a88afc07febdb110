/*
 * Three activity states, with Idling as the default zero value.
 */
namespace DralaTix.Game.MemoryGridFlag
{
    public enum ActionType
    {
        Idling,
        Moving,
        Finding
    }
}
