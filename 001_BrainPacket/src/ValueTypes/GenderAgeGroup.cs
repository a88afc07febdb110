/*
 * Describes a slice of players by gender and age: everyone, the oldest bracket, or an inclusive
 * age range. The factory methods set AgeGroupEnum and the ages together, and
 * LoopTotalGenderAgeGroup enumerates every slice. AppendQueryForAgeGroup turns a slice into SQL
 * that joins login.account for birthday and gender filters, and two methods render a slice as
 * text.
 */
using System;
using System.Text;

using BrainPacket.Mid;
using MyLib.ValueTypes;

namespace BrainPacket.ValueTypes
{
    [Serializable]
    public struct GenderAgeGroup
    {
        //these two variables are the same as IDLib, don't change them until you have checked our IDLib
        public const int MinPossibleAge = 13;
        public const int MaxPossibleAge = 79;

        public int FromAge;
        public int ToAge;
        public Gender Gender;
        /// <summary>
        /// Decides how the other fields are read. All ignores both ages, and in the query Oldest
        /// uses the oldestAge argument rather than FromAge.
        /// </summary>
        public AgeGroupEnum AgeGroupEnum;

        public GenderAgeGroup(Gender gender, AgeGroupEnum ageGroupEnum, int fromAge, int toAge)
        {
            this.FromAge = fromAge;
            this.ToAge = toAge;
            this.Gender = gender;
            this.AgeGroupEnum = ageGroupEnum;
        }

        public static GenderAgeGroup CreateRange(Gender gender, int fromAge, int toAge)
        {
            return new GenderAgeGroup(gender, AgeGroupEnum.Range, fromAge, toAge);
        }

        public static GenderAgeGroup CreateAll(Gender gender)
        {
            // The ages are 0 because no method reads them for All.
            return new GenderAgeGroup(gender, AgeGroupEnum.All, 0, 0);
        }

        public static GenderAgeGroup CreateOldest(Gender gender)
        {
            // Stores 79 as both ages, while ToAgeGroupString shows +80 and the two-argument query
            // uses 80 as the cut-off.
            return new GenderAgeGroup(gender, AgeGroupEnum.Oldest, GenderAgeGroup.MaxPossibleAge, GenderAgeGroup.MaxPossibleAge);
        }

        /// <summary>
        /// Calls back in a fixed order: All for Both, Male and Female, then Oldest for the same
        /// three, then every Range.
        /// </summary>
        public static void LoopTotalGenderAgeGroup(Action<GenderAgeGroup> callback) //generate every gender age group
        {
            //All
            callback(GenderAgeGroup.CreateAll(Gender.Both));
            callback(GenderAgeGroup.CreateAll(Gender.Male));
            callback(GenderAgeGroup.CreateAll(Gender.Female));
            //Oldest
            callback(GenderAgeGroup.CreateOldest(Gender.Both));
            callback(GenderAgeGroup.CreateOldest(Gender.Male));
            callback(GenderAgeGroup.CreateOldest(Gender.Female));
            //Range
            int minAge = GenderAgeGroup.MinPossibleAge;
            int maxAge = GenderAgeGroup.MaxPossibleAge;
            // Ranges run for each value of Gender. Ages 13 to 79 give 67 start ages and 67*68/2 =
            // 2278 from-to pairs per value, from 13-13 up to 79-79.
            foreach (Gender gender in Enum.GetValues(typeof(Gender)))
            {
                for (int fromIndex = minAge; fromIndex <= maxAge; fromIndex++)
                {
                    for (int toIndex = fromIndex; toIndex <= maxAge; toIndex++)
                    {
                        callback(GenderAgeGroup.CreateRange(gender, fromIndex, toIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Generates the SQL query for the SQL server.
        /// </summary>
        public static void AppendQueryForAgeGroup(StringBuilder sText, GenderAgeGroup genderAgeGroup)
        {
            // Passes 80, one past MaxPossibleAge, as the Oldest cut-off age.
            AppendQueryForAgeGroup(sText, genderAgeGroup, GenderAgeGroup.MaxPossibleAge + 1);
        }

        /// <summary>
        /// Generates the SQL query for the SQL server.
        /// </summary>
        public static void AppendQueryForAgeGroup(StringBuilder sText, GenderAgeGroup genderAgeGroup, int oldestAge)
        {
                    // sText must already end with a table reference, because each handled branch
                    // that appends text starts with the alias " AS t1" before joining
                    // login.account as t2.
                    switch (genderAgeGroup.AgeGroupEnum)
                    {
                        case AgeGroupEnum.All:
                            // All with Both appends nothing and leaves the query unfiltered; any
                            // other gender gets only the gender filter.
                            if (genderAgeGroup.Gender != Gender.Both)
                                sText.Append(" AS t1 INNER JOIN login.account AS t2 on t1.facebookid=t2.facebookid WHERE ismale=" + (genderAgeGroup.Gender == Gender.Male ? '1' : '0'));
                            break;
                        case AgeGroupEnum.Oldest:
                            // Keeps accounts whose birthday is on or before the date returned for
                            // oldestAge.
                            Date dateOldest = Date.GetDateTimeAgeStart(oldestAge);
                            sText.Append(" AS t1 INNER JOIN login.account AS t2 on t1.facebookid=t2.facebookid WHERE t2.birthday <= '" + dateOldest.ToMySQLDateString() + "'");
                            // Male gives ismale=1, and any gender other than Both or Male gives 0.
                            if (genderAgeGroup.Gender != Gender.Both)
                                sText.Append("AND t2.ismale=" + (genderAgeGroup.Gender == Gender.Male ? '1' : '0'));
                            break;
                        case AgeGroupEnum.Range:
                            // ToAge sets the lower birthday bound and FromAge the upper one; a
                            // 20-25 range keeps birthdays from GetDateTimeAgeEnd(25) through
                            // GetDateTimeAgeStart(20).
                            Date dateTo = Date.GetDateTimeAgeEnd(genderAgeGroup.ToAge);
                            Date dateFrom = Date.GetDateTimeAgeStart(genderAgeGroup.FromAge);
                            sText.Append(" AS t1 INNER JOIN login.account AS t2 on t1.facebookid=t2.facebookid WHERE t2.birthday >= '" + dateTo.ToMySQLDateString() + "' AND t2.birthday <= '" + dateFrom.ToMySQLDateString() + "'");
                            if (genderAgeGroup.Gender != Gender.Both)
                                sText.Append("AND t2.ismale=" + (genderAgeGroup.Gender == Gender.Male ? '1' : '0'));
                            break;
                        default: throw new ArgumentException("No other AgeGroupEnum Enum");
                    }

        }

        public string ToAgeGroupString()
        {
            switch (this.AgeGroupEnum)
            {
                case AgeGroupEnum.All:
                    return "All";
                case AgeGroupEnum.Oldest:
                    // Oldest is labelled "+80", computed from MaxPossibleAge + 1 and not from the
                    // stored ages.
                    return "+" + (GenderAgeGroup.MaxPossibleAge + 1);
                case AgeGroupEnum.Range:
                    // FromAge 20 and ToAge 25 give "20-25"; the gender is not part of this label.
                    return this.FromAge + "-" + this.ToAge;
                default: throw new ArgumentException("No other AgeGroupEnum");
            }
        }

        /// <summary>
        /// Turns a GenderAgeGroup into a string like "Male_20-25", "Both_oldest" etc
        /// </summary>
        public override string ToString()
        {
            switch (this.AgeGroupEnum)
            {
                case AgeGroupEnum.All:
                    return this.Gender + "_all";
                case AgeGroupEnum.Oldest:
                    return this.Gender + "_oldest";
                case AgeGroupEnum.Range:
                    return this.Gender + "_" + this.FromAge + "-" + this.ToAge;
                default: throw new ArgumentException("No other AgeGroupEnum");
            }
        }
    }
}
