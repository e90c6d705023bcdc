/*
 * Computes when a schedule that repeats every N days should next run. It supports two daily modes:
 * one run at a fixed time, or runs at a minute interval inside a daily start and end window.
 * NextRuntime reads the shared schedule settings (duration dates, daily times, LastRuntimeStamp,
 * MillisecondsRuntimeAccuracy) and picks the run day first, then the time on that day. It rolls
 * forward by RecursEveryPeriod days when a candidate is too close, already run, or past the
 * window. It returns null once the duration end date has passed or the candidate falls after it.
 */
using System;

namespace HelperLibrary.ScheduleEngine
{
    public class ScheduleRecurrentDaily : ScheduleRecurrentBase, IEquatable<ScheduleRecurrentDaily>
    {
        #region Attributes
        /// <summary>
        /// Zero until set; the property getter treats any value below 1 as 1.
        /// </summary>
        private int recursEveryPeriod;
        #endregion //Attributes

        #region Properties
        /// <summary>
        /// Number of days between run days. Reads never return less than 1, so an object built with
        /// the parameterless constructor behaves as an every-day schedule; writes below 1 throw
        /// ScheduleException.
        /// </summary>
        public int RecursEveryPeriod
        {
            get
            {
                if (recursEveryPeriod < 1)
                    return 1;
                else
                    return recursEveryPeriod;
            }
            set
            {
                if (value < 1)
                    throw new ScheduleException("Invalid recur period, it must be greater than or equal one.");
                recursEveryPeriod = value;
            }
        }
        #endregion //Properties

        #region Constructors & Distructor
        /// <summary>
        /// The other constructors chain here, so every instance gets the type markers and exactly
        /// one subscription to each Actions event.
        /// </summary>
        public ScheduleRecurrentDaily()
        {
            Type = ScheduleType.Recurrent;
            RecurrentType = ScheduleRecurrentType.Daily;
            Actions.Inserted += new EventHandler<EventArgs<IScheduleAction>>(Actions_Inserted);
            Actions.Removed += new EventHandler<EventArgs<IScheduleAction>>(Actions_Removed);
        }

        /// <summary>
        /// Passes the removed action, carried in e.Tag, to the base class.
        /// </summary>
        private void Actions_Removed(object sender, EventArgs<IScheduleAction> e)
        {
            PostRemoveAction(e.Tag);
        }

        private void Actions_Inserted(object sender, EventArgs<IScheduleAction> e)
        {
            PostAddAction(e.Tag);
        }
        public ScheduleRecurrentDaily(int scheduleID)
            : this()
        {
            ScheduleID = scheduleID;
        }

        /// <summary>
        /// Assigns through the properties, so a recursEveryPeriod below 1 throws ScheduleException
        /// here. OneTime needs dailyOccursOnceTime, and the interval mode needs the start time, end
        /// time and interval, because NextRuntime reads them with .Value, which throws on null.
        /// </summary>
        public ScheduleRecurrentDaily(DateTime durationStartDate, DateTime? durationEndDate, TimeSpan? dailyOccursOnceTime, TimeSpan? dailyStartTime, TimeSpan? dailyEndTime, int? dailyOccursEvery, int recursEveryPeriod, ScheduleDailyFrequencyType dailyFreq)
            : this()
        {
            DurationStartDate = durationStartDate;
            DurationEndDate = durationEndDate;
            DailyOccursOnceTime = dailyOccursOnceTime;
            DailyStartTime = dailyStartTime;
            DailyEndTime = dailyEndTime;
            DailyOccursEvery = dailyOccursEvery;
            RecursEveryPeriod = recursEveryPeriod;
            DailyFrequencyType = dailyFreq;
        }
        #endregion //Constructors & Distructor

        #region Implements
        public override DateTime? NextRuntime
        {
            get
            {
                DateTime actualStartTime;
                DateTime currDateTime;
                double runAfter;
                // An end date already behind the clock means there is no next run.
                if (DurationEndDate != null)
                    if (DateTime.Now > (DateTime)DurationEndDate)
                        return null;

                // Picks the first day on or after today that lies a whole multiple of
                // RecursEveryPeriod days from the start. Example: start Jan 1 at midnight, period
                // 3, today Jan 8: 7 / 3 = 2.33, ceiling 3, so 9 days on gives Jan 10; today Jan 7
                // gives 6 / 3 = 2 and stays on Jan 7.
                if (DateTime.Now < DurationStartDate)
                    currDateTime = DurationStartDate;
                else
                    currDateTime = DurationStartDate.AddDays(Math.Ceiling(DateTime.Now.Date.Subtract(DurationStartDate).TotalDays / RecursEveryPeriod) * RecursEveryPeriod);

                // Keeps the chosen day so the window end can still be measured from it after the
                // time has moved.
                actualStartTime = currDateTime;

                if (DailyFrequencyType == ScheduleDailyFrequencyType.OneTime)
                {
                    // Only hours, minutes and seconds of the once-time are used; a day part or
                    // milliseconds in the TimeSpan are dropped.
                    currDateTime = currDateTime.Add(new TimeSpan(DailyOccursOnceTime.Value.Hours, DailyOccursOnceTime.Value.Minutes, DailyOccursOnceTime.Value.Seconds));
                    // A run less than MillisecondsRuntimeAccuracy ahead (or already past), or one
                    // LastRuntimeStamp shows has happened, moves to the next run day.
                    if (currDateTime.Subtract(DateTime.Now).TotalMilliseconds < MillisecondsRuntimeAccuracy ||
                        LastRuntimeStamp != null && LastRuntimeStamp >= currDateTime)
                        currDateTime = currDateTime.AddDays(RecursEveryPeriod);
                }
                else
                {

                    // Before the window opens, the first run is the start time; after it closes,
                    // the run is the start time one period later.
                    if (DateTime.Now < currDateTime.Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds)))
                    {
                        currDateTime = currDateTime.Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
                    }
                    else if (DateTime.Now > currDateTime.Add(new TimeSpan(DailyEndTime.Value.Hours, DailyEndTime.Value.Minutes, DailyEndTime.Value.Seconds)))
                    {
                        currDateTime = currDateTime.AddDays(RecursEveryPeriod).Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
                    }
                    else
                    {
                        // Inside the window, rounds the minutes elapsed since the start time up to
                        // the next multiple of DailyOccursEvery. Example: start 08:00, every 15
                        // minutes, now 08:37:20: floor gives 37, ceiling of 37 / 15 is 3, so the
                        // run is 08:45.
                        currDateTime = currDateTime.Add(DailyStartTime.Value);
                        runAfter = Math.Floor(DateTime.Now.Subtract(currDateTime).TotalMinutes);
                        currDateTime = currDateTime.AddMinutes(Math.Ceiling(runAfter / DailyOccursEvery.Value) * DailyOccursEvery.Value);
                        // A slot too close to now or already run is pushed one interval further,
                        // e.g. from 08:45 to 09:00.
                        if (currDateTime.Subtract(DateTime.Now).TotalMilliseconds < MillisecondsRuntimeAccuracy ||
                        LastRuntimeStamp != null && LastRuntimeStamp >= currDateTime)
                            currDateTime = currDateTime.AddMinutes(DailyOccursEvery.Value);
                        // If the slot is still too close or lies past the window end, the next run
                        // is the start time on the next run day.
                        if (currDateTime.Subtract(DateTime.Now).TotalMilliseconds < MillisecondsRuntimeAccuracy || currDateTime > actualStartTime.Add(new TimeSpan(DailyEndTime.Value.Hours, DailyEndTime.Value.Minutes, DailyEndTime.Value.Seconds)))
                        {
                            currDateTime = actualStartTime.AddDays(RecursEveryPeriod).Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
                        }
                    }

                }

                // A candidate after the end date means no further runs.
                if (DurationEndDate != null)
                    if (currDateTime > (DateTime)DurationEndDate)
                        return null;
                
                return currDateTime;
            }
        }

        #endregion //Implements

        #region IEquatable<ScheduleRecurrentDaily> Members

        /// <summary>
        /// Compares the getters, so an unset period and a period of 1 count as equal.
        /// </summary>
        public bool Equals(ScheduleRecurrentDaily obj)
        {
            if (obj == null)
                return false;
            if (base.Equals(obj))
            {
                if (RecursEveryPeriod != obj.RecursEveryPeriod)
                    return false;
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Against a schedule of another type only the base comparison decides.
        /// </summary>
        public override bool Equals(ScheduleBase obj)
        {
            ScheduleRecurrentDaily objEx = obj as ScheduleRecurrentDaily;
            if (objEx == null)
                return base.Equals(obj);
            return Equals(objEx);
        }
        public override string Summary
        {
            get
            {
                // The text is built by the shared ScheduleBase helper from the current settings.
                return ScheduleBase.GenerateRecDailySummary(Type, RecurrentType, DurationStartDate, DurationEndDate, DailyOccursEvery, DailyFrequencyType, DailyOccursOnceTime, DailyStartTime, DailyEndTime, RecursEveryPeriod);
            }
        }

        #endregion
    }
}
