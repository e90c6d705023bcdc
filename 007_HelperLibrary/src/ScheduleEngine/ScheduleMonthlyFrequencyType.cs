/*
 * Monthly recurrence chosen by day number or by week order.
 */
namespace HelperLibrary.ScheduleEngine
{
    public enum ScheduleMonthlyFrequencyType
    {
        Day,
        WeekOrder
    }
}
