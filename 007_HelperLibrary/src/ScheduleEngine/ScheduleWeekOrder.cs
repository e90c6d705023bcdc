/*
 * Week position within a month from 1 to 5, with Last as 5.
 */
namespace HelperLibrary.ScheduleEngine
{
    public enum ScheduleWeekOrder
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5
    }
}
