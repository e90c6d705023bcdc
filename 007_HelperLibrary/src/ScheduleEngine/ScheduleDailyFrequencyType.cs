/*
 * How often a schedule runs within a day: none, once, or multiple times.
 */
namespace HelperLibrary.ScheduleEngine
{
    public enum ScheduleDailyFrequencyType
    {
        None,
        OneTime,
        MultipleTimes
    }
}
