/*
 * Recurrence period: none, daily, weekly or monthly, numbered 0 to 3.
 */
namespace HelperLibrary.ScheduleEngine
{
    public enum ScheduleRecurrentType
    {
        None,
        Daily,
        Weekly,
        Monthly
    }
}
