namespace HelperLibrary.ScheduleEngine
{
    /// <summary>
    /// A parameter of a schedule action; actions hold them in ScheduleActionParameters.
    /// </summary>
    public class ScheduleActionParameter
    {
    }
}
