using System;

namespace HelperLibrary.ScheduleEngine
{
    /// <summary>
    /// Base of the daily, weekly and monthly schedules: the duration, and the time of day, or the
    /// window and the step, at which they run on a run day.
    /// </summary>
    public abstract class ScheduleRecurrentBase : ScheduleBase
    {
        public DateTime DurationStartDate { get; set; }
        public DateTime? DurationEndDate { get; set; }

        /// <summary>
        /// The time of day for OneTime.
        /// </summary>
        public TimeSpan? DailyOccursOnceTime { get; set; }

        /// <summary>
        /// The daily window and its step in minutes for MultipleTimes.
        /// </summary>
        public TimeSpan? DailyStartTime { get; set; }
        public TimeSpan? DailyEndTime { get; set; }
        public int? DailyOccursEvery { get; set; }

        public ScheduleDailyFrequencyType DailyFrequencyType { get; set; }
        public ScheduleRecurrentType RecurrentType { get; protected set; }

        /// <summary>
        /// NextRuntime passes over a time closer to now than this and gives the following one, so
        /// the engine runs each time while it is still this far ahead.
        /// </summary>
        public int MillisecondsRuntimeAccuracy { get; set; }

        public override bool IsNextRuntimeValid
        {
            get { return IsDue(MillisecondsRuntimeAccuracy); }
        }

        public override bool Equals(ScheduleBase obj)
        {
            ScheduleRecurrentBase objEx = obj as ScheduleRecurrentBase;
            if (objEx == null)
                return base.Equals(obj);
            return base.Equals(obj)
                && RecurrentType == objEx.RecurrentType
                && DurationStartDate == objEx.DurationStartDate
                && DurationEndDate == objEx.DurationEndDate
                && DailyOccursOnceTime == objEx.DailyOccursOnceTime
                && DailyStartTime == objEx.DailyStartTime
                && DailyEndTime == objEx.DailyEndTime
                && DailyOccursEvery == objEx.DailyOccursEvery
                && DailyFrequencyType == objEx.DailyFrequencyType
                && MillisecondsRuntimeAccuracy == objEx.MillisecondsRuntimeAccuracy;
        }
    }
}
