/*
 * When a schedule runs: none, once, at startup, or recurrently.
 */
namespace HelperLibrary.ScheduleEngine
{
    public enum ScheduleType
    {
        None,
        RunOnce,
        OnStartup,
        Recurrent
    }
}
