using System;

namespace HelperLibrary.ScheduleEngine
{
    /// <summary>
    /// Raised by the schedule engine, its schedules and actions.
    /// </summary>
    [Serializable]
    public class ScheduleException : Exception
    {
        public ScheduleException(string message) : base(message) { }
    }
}
