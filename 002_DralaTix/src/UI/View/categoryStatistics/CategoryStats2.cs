/*
 * Pairs a game category with a whole-number percentage, which Offline_SetStats uses to set that
 * category's bar.
 */
using BrainPacket.Mid;

namespace DralaTix.UI.View.categoryStatistics
{
    public struct CategoryStats2
    {
        public GameCategory GameCategory;
        public int Percent;

        public CategoryStats2(GameCategory gameCategory, int percent)
        {
            GameCategory = gameCategory;
            Percent = percent;
        }
    }
}
