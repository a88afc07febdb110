using System;
using System.Globalization;

namespace MyLib.ValueTypes
{
    /// <summary>
    /// A calendar date without time, stored on the server as a MySQL date ("yyyy-MM-dd").
    /// default(Date) is the MySQL zero date "0000-00-00".
    /// </summary>
    [Serializable]
    public struct Date
    {
        public int Day;
        public int Month;
        public int Year;

        public Date(int day, int month, int year)
        {
            this.Day = day;
            this.Month = month;
            this.Year = year;
        }

        /// <summary>
        /// The latest birthday of a person who is 'age' years old today (the one who turned 'age' today).
        /// </summary>
        public static Date GetDateTimeAgeStart(int age)
        {
            return CreateDateFromDateTime(DateTime.Today.AddYears(-age));
        }

        /// <summary>
        /// The earliest birthday of a person who is 'age' years old today (the one who turns 'age' + 1 tomorrow).
        /// </summary>
        public static Date GetDateTimeAgeEnd(int age)
        {
            return CreateDateFromDateTime(DateTime.Today.AddYears(-(age + 1)).AddDays(1));
        }

        /// <summary>
        /// Reads "yyyy-MM-dd"; "0000-00-00" gives default(Date).
        /// </summary>
        public static Date CreateDateFromMySQLDateString(string mySQLDate)
        {
            string[] parts = mySQLDate.Split('-');
            return new Date(int.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture), int.Parse(parts[0], CultureInfo.InvariantCulture));
        }

        public static Date CreateDateFromDateTime(DateTime dateTime)
        {
            return new Date(dateTime.Day, dateTime.Month, dateTime.Year);
        }

        /// <summary>
        /// Reads a Facebook birthday "MM/dd/yyyy".
        /// </summary>
        public static Date CreateDateFromFacebookBirthday(string facebookBirthday)
        {
            return CreateDateFromDateTime(DateTime.ParseExact(facebookBirthday, "MM/dd/yyyy", CultureInfo.InvariantCulture));
        }

        public string ToMySQLDateString()
        {
            return Year.ToString("0000", CultureInfo.InvariantCulture) + "-" + Month.ToString("00", CultureInfo.InvariantCulture) + "-" + Day.ToString("00", CultureInfo.InvariantCulture);
        }

        public DateTime ToDateTime()
        {
            return new DateTime(Year, Month, Day);
        }

        public override string ToString()
        {
            return ToMySQLDateString();
        }
    }
}
