using System;
using System.Globalization;
using HelperLibrary.ScheduleEngine;

namespace HelperLibrary
{
	/// <summary>
	/// Contains extended date and time methods.
	/// </summary>
	public static class EMDateTime
	{
		/// <summary>
		/// Adds a specified number of weeks to a specified <see cref="DateTime"/> value.
		/// </summary>
		public static DateTime AddWeeks(this DateTime dt, double value)
		{
			// Fractional weeks are allowed: 1.5 adds 10.5 days.
			return dt.AddDays(value * 7);
		}

		/// <summary>
		/// Gets the week of a specific date.
		/// </summary>
		public static int GetWeekOfYear(this DateTime dt)
		{
			// The week rule also comes from the current culture, so the same date can get
			// different numbers in different cultures.
			return GetWeekOfYear(dt, CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
		}
		
		/// <summary>
		/// Gets the week of a specific date.
		/// </summary>
		public static int GetWeekOfYear(this DateTime dt, DayOfWeek dayOfWeek)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			return culture.Calendar.GetWeekOfYear(dt, culture.DateTimeFormat.CalendarWeekRule, dayOfWeek);
		}

		/// <summary>
		/// Gets schedule day of week structure.
		/// </summary>
		public static ScheduleDayOfWeek GetScheduleDayOfWeek(this DateTime dt)
		{
			return dt.DayOfWeek.ToScheduleDayOfWeek();
		}

		/// <summary>
		/// Gets extended schedule day of week structure.
		/// </summary>
		public static ScheduleDayOfWeekEx GetScheduleDayOfWeekEx(this DateTime dt)
		{
			return dt.DayOfWeek.ToScheduleDayOfWeekEx();
		}

		/// <summary>
		/// Gets a monthly date (eg. Second Thursday; Last Day; Third WeekDay; etc...) according to provided schedule week order and extended schedule day of week.
		/// </summary>
		public static DateTime? GetDay(this DateTime dt, ScheduleWeekOrder weekOrder, ScheduleDayOfWeekEx dayOfWeek)
		{
			int daysOfWeekStart;

			//Get the first day of the month of the specified date
			DateTime dateResult = dt.AddDays(-1 * (dt.Day - 1));

			// Sunday is 0 through Saturday 6, the same numbering as ToDayOfWeekNumber.
			daysOfWeekStart = (int)dateResult.DayOfWeek;
			// Only single named days, Day, WeekDay and WeekendDay are handled. Any other value
			// returns null.
			if (dayOfWeek == ScheduleDayOfWeekEx.Sunday || dayOfWeek == ScheduleDayOfWeekEx.Monday ||
				dayOfWeek == ScheduleDayOfWeekEx.Tuesday || dayOfWeek == ScheduleDayOfWeekEx.Wednesday ||
				dayOfWeek == ScheduleDayOfWeekEx.Thursday || dayOfWeek == ScheduleDayOfWeekEx.Friday ||
				dayOfWeek == ScheduleDayOfWeekEx.Saturday)
			{
				//first get the equivalentschedule day of week to the first day of the month
				int daysOfWeekEnd = dayOfWeek.ToDayOfWeekNumber();
				// Example: the month starts on a Wednesday (3) and Monday (1) is wanted, so add 7
				// - 3 + 1 = 5 days to reach the 6th. Any unlisted weekOrder keeps this first
				// occurrence.
				if (daysOfWeekStart < daysOfWeekEnd)
					dateResult = dateResult.AddDays(daysOfWeekEnd - daysOfWeekStart);
				else if (daysOfWeekStart > daysOfWeekEnd)
					dateResult = dateResult.AddDays(7 - daysOfWeekStart + daysOfWeekEnd);
				switch (weekOrder)
				{
					case ScheduleWeekOrder.Second:
						dateResult = dateResult.AddWeeks(1);
						break;
					case ScheduleWeekOrder.Third:
						dateResult = dateResult.AddWeeks(2);
						break;
					case ScheduleWeekOrder.Fourth:
						dateResult = dateResult.AddWeeks(3);
						break;
					case ScheduleWeekOrder.Last:
						// A fifth occurrence exists only if four weeks on is still in the same
						// month. A first Monday on the 3rd gives the 31st in a 31-day month,
						// otherwise the 24th.
						if (dateResult.AddWeeks(4).Month != dateResult.Month)
							dateResult = dateResult.AddWeeks(3);
						else
							dateResult = dateResult.AddWeeks(4);
						break;
				}
			}
			else if(dayOfWeek == ScheduleDayOfWeekEx.Day)
			{
				// For Day, the order picks the Nth day of the month, and Last picks the final day.
				switch (weekOrder)
				{
					case ScheduleWeekOrder.Second:
						dateResult = dateResult.AddDays(1);
						break;
					case ScheduleWeekOrder.Third:
						dateResult = dateResult.AddDays(2);
						break;
					case ScheduleWeekOrder.Fourth:
						dateResult = dateResult.AddDays(3);
						break;
					case ScheduleWeekOrder.Last:
						dateResult = dateResult.AddDays(DateTime.DaysInMonth(dateResult.Year, dateResult.Month) - 1);
						break;
				}
			}
			else if(dayOfWeek == ScheduleDayOfWeekEx.WeekDay)
			{
				if (weekOrder == ScheduleWeekOrder.Last)
				{
					dateResult = dateResult.AddDays(DateTime.DaysInMonth(dateResult.Year, dateResult.Month) - 1);
					// Weekdays and weekend days follow the current culture (see IsWeekendDay).
					while (!dateResult.DayOfWeek.IsWeekDay())
						dateResult = dateResult.AddDays(-1);
				}
				else
				{
					// The numeric value of weekOrder is how many qualifying days are counted,
					// including the 1st when it qualifies.
					int requestedDays = (int)weekOrder;
                    int existingDays = dateResult.DayOfWeek.IsWeekDay() ? 1 : 0;
                    while (existingDays < requestedDays)
					{
						dateResult = dateResult.AddDays(1);
						if (dateResult.DayOfWeek.IsWeekDay())
							existingDays += 1;
					}
				}
			}
			else if (dayOfWeek == ScheduleDayOfWeekEx.WeekendDay)
			{
				if (weekOrder == ScheduleWeekOrder.Last)
				{
					dateResult = dateResult.AddDays(DateTime.DaysInMonth(dateResult.Year, dateResult.Month) - 1);
					while (!dateResult.DayOfWeek.IsWeekendDay())
						dateResult = dateResult.AddDays(-1);
				}
				else
				{
					int requestedDays = (int)weekOrder;
                    int existingDays = dateResult.DayOfWeek.IsWeekendDay() ? 1 : 0;
                    while (existingDays < requestedDays)
					{
						dateResult = dateResult.AddDays(1);
						if (dateResult.DayOfWeek.IsWeekendDay())
							existingDays += 1;
					}
				}
			}
			else
				return null;

            return dateResult;
		}

	}
}
