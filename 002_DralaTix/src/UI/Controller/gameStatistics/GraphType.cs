/*
 * Two graph kinds, Rankscore (0) and Median (1).
 */
namespace DralaTix.UI.Controller.gameStatistics
{
    public enum GraphType
    {
        Rankscore,
        Median
    }
}
