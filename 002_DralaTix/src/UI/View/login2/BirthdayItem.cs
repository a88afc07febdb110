/*
 * A birthday picker made of three dropdowns, where -1 means nothing has been picked yet. Start
 * fills the years, the twelve month names and the day list. Changing the year or the month
 * rebuilds the day list so it matches that month's length. Callers check IsBirthdaySet and then
 * read GetBirthday.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DralaTix.UI.View.login2
{
    public class BirthdayItem : MonoBehaviour
    {
        List<string> years = new List<string>();
        List<string> months = new List<string>();
        List<string> days = new List<string>();

        public BrineRex.Prefab.DropDownScrollMenu YearItem;
        public BrineRex.Prefab.DropDownScrollMenu MonthItem;
        public BrineRex.Prefab.DropDownScrollMenu DayItem;


        /// <summary>
        /// Index 0 is last year, so if the current year is Y, index 0 parses to Y-1 and index 3 to
        /// Y-4.
        /// </summary>
        public int CurYear => YearItem.CurIndex == -1 ? -1 : int.Parse(years[YearItem.CurIndex]);
        public int CurMonth
        {
            get
            {
                // Turns the zero-based index into a month number, so index 0 becomes 1; the setter
                // does the reverse.
                return MonthItem.CurIndex == -1 ? -1 : MonthItem.CurIndex + 1;
            }
            set
            {
                if (value == -1)
                    MonthItem.CurIndex = -1;
                else
                    MonthItem.CurIndex = value - 1;
            }
        }
        public int CurDay
        {
            get
            {
                return DayItem.CurIndex == -1 ? -1 : DayItem.CurIndex + 1;
            }
            set
            {
                if (value == -1)
                    DayItem.CurIndex = -1;
                else
                    DayItem.CurIndex = value - 1;
            }
        }

        void Start()
        {
            // Counts down from Y-1 and stops before Y-100, which gives 99 years.
            for (int n = DateTime.Today.Year - 1; n > DateTime.Today.Year - 100; n--)
                years.Add(n + "");
            months.Add("一月");
            months.Add("二月");
            months.Add("三月");
            months.Add("四月");
            months.Add("五月");
            months.Add("六月");
            months.Add("七月");
            months.Add("八月");
            months.Add("九月");
            months.Add("十月");
            months.Add("十一月");
            months.Add("十二月");

            UpdateDayStrings();
            YearItem.Construct(years.ToArray(), OnYearSelected);
            MonthItem.Construct(months.ToArray(), OnMonthSelected);
            DayItem.Construct(days.ToArray(), (int index) => { });
        }

        private void OnYearSelected(int index)
        {
            UpdateDayStrings();
        }
        
        void UpdateDayStrings()
        {
            int selectedDay = CurDay;
            days.Clear();
            // An unpicked year falls back to last year and an unpicked month to January, so the
            // list still has 31 days. Picking February in a non-leap year gives 28 days, and a
            // chosen 31 is clamped to 28; -1 stays -1.
            int daysInMonth = DateTime.DaysInMonth(CurYear == -1 ? DateTime.Today.Year - 1 : CurYear, CurMonth == -1 ? 1 : CurMonth);
            for (int n = 1; n <= daysInMonth; n++)
                days.Add(n + "");
            // The dropdown is rebuilt with the new array, and picking a day does nothing.
            DayItem.Construct(days.ToArray(), (int index) => { });
            if (selectedDay > daysInMonth)
                CurDay = daysInMonth;
            else
                CurDay = selectedDay;
        }

        private void OnMonthSelected(int index)
        {
            UpdateDayStrings();
        }

        /// <summary>
        /// Simply returns whether the user has clicked on the year, month and day for birthday or nah. 
        /// Any -1 will return false
        /// </summary>
        public bool IsBirthdaySet()
        {
            if((CurDay == -1) || (CurMonth) == -1 || (CurYear == -1))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pls call this with no worries after verifying IsBirthdaySet() to be true
        /// </summary>
        public MyLib.ValueTypes.Date GetBirthday()
        {
            // Date takes its parts in day, month, year order.
            return new MyLib.ValueTypes.Date(CurDay, CurMonth, CurYear);
        }

        /// <summary>
        /// Clears all three dropdowns to -1 but leaves the day list at its current length.
        /// </summary>
        public void Reset()
        {
            YearItem.CurIndex = -1;
            MonthItem.CurIndex = -1;
            DayItem.CurIndex = -1;
        }
    }
}
