using System;
using System.Globalization;
using HelperLibrary.ScheduleEngine;

namespace HelperLibrary
{
	/// <summary>
	/// Contains extended activity day of week methods.
	/// </summary>
	public static class EMDayOfWeek
	{
		/// <summary>
		/// Converts a DayOfWeek structure to its equivelent ScheduleDayOfWeek structure.
		/// </summary>
		public static ScheduleDayOfWeek ToScheduleDayOfWeek(this DayOfWeek value)
		{
			// Values outside the seven named days give Empty.
			switch (value)
			{
				case DayOfWeek.Friday:
					return ScheduleDayOfWeek.Friday;
				case DayOfWeek.Monday:
					return ScheduleDayOfWeek.Monday;
				case DayOfWeek.Saturday:
					return ScheduleDayOfWeek.Saturday;
				case DayOfWeek.Sunday:
					return ScheduleDayOfWeek.Sunday;
				case DayOfWeek.Thursday:
					return ScheduleDayOfWeek.Thursday;
				case DayOfWeek.Tuesday:
					return ScheduleDayOfWeek.Tuesday;
				case DayOfWeek.Wednesday:
					return ScheduleDayOfWeek.Wednesday;
			}
			return ScheduleDayOfWeek.Empty;
		}

		/// <summary>
		/// Converts a DayOfWeek structure to its equivelent ScheduleDayOfWeekEx structure.
		/// </summary>
		public static ScheduleDayOfWeekEx ToScheduleDayOfWeekEx(this DayOfWeek value)
		{
			// The second step is a plain numeric cast, so both schedule enums must share values
			// for the seven days.
			return value.ToScheduleDayOfWeek().ToScheduleDayOfWeekEx();
		}

		/// <summary>
		/// Determines if the specified DayOfWeek is a working day.
		/// </summary>
		public static bool IsWeekDay(this DayOfWeek value)
		{
			return !value.IsWeekendDay();
		}

		/// <summary>
		/// Determines if the specified DayOfWeek is a weekend day.
		/// </summary>
		public static bool IsWeekendDay(this DayOfWeek value)
		{
			// Only the culture named exactly ar-EG (any casing) uses a Friday–Saturday weekend.
			// Every other culture uses Saturday–Sunday.
			if (CultureInfo.CurrentCulture.Name.Equals("ar-EG", StringComparison.InvariantCultureIgnoreCase))
				return value == DayOfWeek.Friday || value == DayOfWeek.Saturday;
			else
				return value == DayOfWeek.Saturday || value == DayOfWeek.Sunday;
		}
	}
}
