namespace HelperLibrary
{
	public static class DateTimeEx
	{
		/// <summary>
		///  Returns time hours, minutes and second. example: 3:20:10 PM
		/// </summary>
		public static System.TimeSpan GetTimeHrMinSec(this System.DateTime dt)
		{
			// The date and milliseconds are dropped: 15:20:10.750 gives 15:20:10.
			return new System.TimeSpan(dt.Hour, dt.Minute, dt.Second);
		}
	}
}
