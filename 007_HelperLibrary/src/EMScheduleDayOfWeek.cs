using HelperLibrary.ScheduleEngine;

namespace HelperLibrary
{
	/// <summary>
	/// Contains extended schedule day of week methods.
	/// </summary>
	public static class EMScheduleDayOfWeek
	{
		/// <summary>
		/// A mutable static shared by all callers; changing it shifts both GetWeekDays and
		/// GetWeekendDays.
		/// </summary>
		public static int NumberOfWorkingDays = 5;
		/// <summary>
		/// Gets working week dates list.
		/// </summary>
		public static ScheduleDayOfWeek GetWeekDays(this ScheduleDayOfWeek value)
		{
			ScheduleDayOfWeek result = ScheduleDayOfWeek.Empty;

			int dayIndex = (int)System.DayOfWeek.Monday;

			// Wraps modulo 7: 5 gives Monday to Friday, and 7 would also add Saturday and Sunday
			// (6, then 0).
			for (int index = 0; index < NumberOfWorkingDays; index++)
				result |= EMDayOfWeek.ToScheduleDayOfWeek((System.DayOfWeek)((dayIndex + index) % 7));

			return result;
		}

		/// <summary>
		/// Gets weekend days list.
		/// </summary>
		public static ScheduleDayOfWeek GetWeekendDays(this ScheduleDayOfWeek value)
		{
			ScheduleDayOfWeek result = ScheduleDayOfWeek.Empty;

			// Starts just after the last working day: 1 + 5 = 6 (Saturday), then Sunday via
			// modulo.
			int dayIndex = (int)System.DayOfWeek.Monday + NumberOfWorkingDays;

			for (int index = 0; index < 7 - NumberOfWorkingDays; index++)
				result |= EMDayOfWeek.ToScheduleDayOfWeek((System.DayOfWeek)((dayIndex + index) % 7));

			return result;
		}

		/// <summary>
		/// Converts a ScheduleDayOfWeek structure to its equivelent ScheduleDayOfWeekEx structure.
		/// </summary>
		public static ScheduleDayOfWeekEx ToScheduleDayOfWeekEx(this ScheduleDayOfWeek value)
		{
			// A plain numeric cast; values with no counterpart in ScheduleDayOfWeekEx pass through
			// unchecked.
			return (ScheduleDayOfWeekEx)((int)value);
		}
	}
}
