using HelperLibrary.ScheduleEngine;

namespace HelperLibrary
{
	/// <summary>
	/// Contains extended schedule day of week methods
	/// </summary>
	public static class EMScheduleDayOfWeekEx
	{
		/// <summary>
		/// Get day of week number, where 0 based number represents Sunday while 6 represents Saturday.
		/// </summary>
		public static int ToDayOfWeekNumber(this ScheduleDayOfWeekEx value)
		{
			// Matches System.DayOfWeek numbering. Day, WeekDay, WeekendDay and combined values
			// give -1.
			switch (value)
			{
				case ScheduleDayOfWeekEx.Sunday:
					return 0;
				case ScheduleDayOfWeekEx.Monday:
					return 1;
				case ScheduleDayOfWeekEx.Tuesday:
					return 2;
				case ScheduleDayOfWeekEx.Wednesday:
					return 3;
				case ScheduleDayOfWeekEx.Thursday:
					return 4;
				case ScheduleDayOfWeekEx.Friday:
					return 5;
				case ScheduleDayOfWeekEx.Saturday:
					return 6;

				default:
					return -1;
			}
		}
	}
}
