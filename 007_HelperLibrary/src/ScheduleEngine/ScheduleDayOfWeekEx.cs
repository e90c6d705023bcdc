namespace HelperLibrary.ScheduleEngine
{
    /// <summary>
    /// One weekday, any day, a working day or a weekend day. The weekdays have the values of
    /// ScheduleDayOfWeek, which converts to this type by a cast.
    /// </summary>
    public enum ScheduleDayOfWeekEx
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        Day = 128,
        WeekDay = 256,
        WeekendDay = 512
    }
}
