/*
 * Converts a TimeSpan's whole Days into whole weeks, months and years, using 7, 30 and 365 days
 * and truncating toward zero.
 */
using System;

namespace DralaTix.Misc
{
    public static class TimeSpanExt
    {
        public static int Weeks(this TimeSpan timeSpan)
        {
            return (int)(timeSpan.Days / 7f);
        }

        public static int Months(this TimeSpan timeSpan)
        {
            // E.g. 59 days gives 1.
            return (int)(timeSpan.Days / 30f);
        }

        public static int Years(this TimeSpan timeSpan)
        {
            return (int)(timeSpan.Days / 365f);
        }
    }
}
