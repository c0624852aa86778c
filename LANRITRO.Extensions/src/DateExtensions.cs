using System.Globalization;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// contains Extensions for DateTime
    /// </summary>
    public static class DateExtensions
    {
        /// <summary>
        /// gets a <see cref="TimeSpan"/> representing the span between a given DateTime and <see cref="DateTime.Now"/> by default
        /// </summary>
        /// <param name="value">source DateTime</param>
        /// <param name="TargetDate">defaults to <see cref="DateTime.Now"/></param>
        public static TimeSpan Elapsed(this DateTime value, DateTime? TargetDate = null) => (TargetDate ?? DateTime.Now).Subtract(value);

        /// <summary>
        /// gets a <see cref="TimeSpan"/> representing the span between a given DateTime and <see cref="DateTime.UtcNow"/> by default
        /// </summary>
        /// <param name="value">source DateTime</param>
        /// <param name="TargetDate">defaults to <see cref="DateTime.UtcNow"/></param>
        public static TimeSpan UtcElapsed(this DateTime value, DateTime? TargetDate = null) => (TargetDate ?? DateTime.UtcNow).Subtract(value);

        /// <summary>
        /// gets the Age of someone
        /// </summary>
        /// <param name="value">birthdate of someone</param>
        /// <param name="TargetDate">the target DateTime, <see cref="DateTime.Now"/> by default</param>
        /// <returns>age in years</returns>
        public static int GetAge(this DateTime value, DateTime? TargetDate = null)
        {
            DateTime today = TargetDate ?? DateTime.Now;

            // The plain year difference is one too high until the birthday has been reached in the
            // target year.
            int age = today.Year - value.Year;

            // e.g. someone born in June is still 23 in May of the year 24 later. Time of day is
            // compared too. A 29 February birthday moves to 28 February in non-leap years, so it
            // counts from that day.
            if (today < value.AddYears(age))
                age--;

            return age;
        }

        /// <summary>
        /// simply returns the <see cref="DateOnly"/> value of a <see cref="DateTime"/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateOnly GetDateOnly(this DateTime value) => DateOnly.FromDateTime(value);

        /// <summary>
        /// Gets the ISO 8601 Week of Year for any Date
        /// see more here: https://stackoverflow.com/questions/36111127/ios8601-calendar-calendarweekrule-in-c-sharp
        /// </summary>
        public static int GetIso8601WeekOfYear(this DateTime value)
        {
            // ISO weeks start on Monday, and week 1 is the week containing the year's first
            // Thursday. Moving Monday to Wednesday three days ahead lands on Thursday to Saturday
            // of the same ISO week. There, FirstFourDayWeek agrees with ISO even at year
            // boundaries.
            DayOfWeek day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(value);
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
                value = value.AddDays(3);
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(value,
                        CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// gets the next occurance of a given DayOfWeek
        /// </summary>
        /// <param name="current"></param>
        /// <param name="Tag">target DayOfWeek</param>
        /// <returns></returns>
        public static DateTime GetNext(this DateTime current, DayOfWeek Tag)
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so this difference lies between -6
            // and 6.
            int daysToAdd = Tag - current.DayOfWeek;
            // The same weekday gives 7, so the result is always after current; e.g. Wednesday to
            // Monday: 1 - 3 = -2, then 5 days. Time of day is kept.
            if (daysToAdd <= 0)
                daysToAdd += 7;
            return current.AddDays(daysToAdd);
        }

        /// <summary>
        /// Gets the Next following day within the DateTime that is matching <see cref="IsWorkDay(DateTime)"/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime GetNextWorkDay(this DateTime value)
        {
            // Starts at the following day, so a workday input still moves on; e.g. Friday gives
            // Monday. At most two weekend days are skipped.
            DateTime next = value.AddDays(1);
            while (!next.IsWorkDay())
                next = next.AddDays(1);
            return next;
        }

        /// <summary>
        /// gets the <see cref="TimeOnly"/> value of the <see cref="DateTime"/> object
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static TimeOnly GetTimeOnly(this DateTime value) => TimeOnly.FromDateTime(value);

        /// <summary>
        /// checks, wheater the target <see cref="DateTime"/> falls into a leap year
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsLeapYear(this DateTime value) => DateTime.IsLeapYear(value.Year);


        /// <summary>
        /// checks, wheater the day of week in the current <see cref="DateTime"/> object coresponds to a weekend
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsWeekend(this DateTime value) => value.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday;


        /// <summary>
        /// checks, wheater the day of week in the current <see cref="DateTime"/> object coresponds to a workday
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsWorkDay(this DateTime value) => value.DayOfWeek is not DayOfWeek.Sunday and not DayOfWeek.Saturday;
    }
}
