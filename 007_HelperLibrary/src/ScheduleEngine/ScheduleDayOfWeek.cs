using System;

namespace HelperLibrary.ScheduleEngine
{
    /// <summary>
    /// A set of weekdays. None and Empty are both the empty set.
    /// </summary>
    [Flags]
    public enum ScheduleDayOfWeek
    {
        None = 0,
        Empty = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }
}
