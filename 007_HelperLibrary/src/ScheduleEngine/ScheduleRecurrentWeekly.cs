/*
 * Computes when a schedule that runs on selected weekdays every N weeks should next run, with the
 * same once-a-day or interval-within-window times as the sibling schedules. SelectedDay is a flag
 * set tested bitwise. Weeks run Sunday to Sunday and are counted from the week of the first run.
 * DurationStartDateEx finds the first selected day on or after the start date, and
 * GetNearestValidDate finds the first selected day in a valid week on or after a given date.
 * NextRuntime applies the daily time rules to that day.
 */
using System;

namespace HelperLibrary.ScheduleEngine
{
    public class ScheduleRecurrentWeekly : ScheduleRecurrentBase, IEquatable<ScheduleRecurrentWeekly>
    {
        #region Attributes
        private int recursEveryPeriod;
        /// <summary>
        /// Flag set of weekdays; None switches off weekday filtering in DurationStartDateEx and
        /// GetNearestValidDate.
        /// </summary>
        private ScheduleDayOfWeek selectedDay;
        #endregion //Attributes
        #region Properties
        public ScheduleDayOfWeek SelectedDay { get { return selectedDay; } set { selectedDay = value; } }
        /// <summary>
        /// Number of weeks between active weeks; reads below 1 become 1, writes below 1 throw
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
        /// The other constructors chain here, so every instance gets the type markers and one
        /// subscription to each Actions event.
        /// </summary>
        public ScheduleRecurrentWeekly()
        {
            Type = ScheduleType.Recurrent;
            RecurrentType = ScheduleRecurrentType.Weekly;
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
        public ScheduleRecurrentWeekly(int scheduleID)
            : this()
        {
            ScheduleID = scheduleID;
        }
        /// <summary>
        /// Assigns through the properties, so a recursEveryPeriod below 1 throws ScheduleException
        /// here.
        /// </summary>
        public ScheduleRecurrentWeekly(DateTime durationStartDate, DateTime? durationEndDate, TimeSpan? dailyOccursOnceTime, TimeSpan? dailyStartTime, TimeSpan? dailyEndTime, int? dailyOccursEvery, int recursEveryPeriod, ScheduleDayOfWeek selectedDay, ScheduleDailyFrequencyType dailyFreq)
            : this()
        {
            DurationStartDate = durationStartDate;
            DurationEndDate = durationEndDate;
            DailyOccursOnceTime = dailyOccursOnceTime;
            DailyStartTime = dailyStartTime;
            DailyEndTime = dailyEndTime;
            DailyOccursEvery = dailyOccursEvery;
            RecursEveryPeriod = recursEveryPeriod;
            SelectedDay = selectedDay;
            DailyFrequencyType = dailyFreq;
        }
        #endregion //Constructors & Distructor

        #region Helpers

        /// <summary>
        /// Maps the date to its weekday flag through EMDateTime before the bitwise test.
        /// </summary>
        protected bool IsInSelectedDay(DateTime dt)
        {
            return (IsInSelectedDay(EMDateTime.GetScheduleDayOfWeek(dt)));
        }
        /// <summary>
        /// True when every bit of dayOfWeek is set in SelectedDay. Example: Monday and Friday
        /// selected accepts Friday, not Tuesday.
        /// </summary>
        protected bool IsInSelectedDay(ScheduleDayOfWeek dayOfWeek)
        {
            return ((SelectedDay & dayOfWeek) == dayOfWeek);
        }

        /// <summary>
        /// A week is valid when its distance from the first run's week is a multiple of the period.
        /// Example: with period 2, the first run's week and the week 14 days later are valid, the
        /// week 7 days later is not.
        /// </summary>
        protected bool IsValidWeek(DateTime dt)
        {
            DateTime startDate = DurationStartDateEx;
            // Both dates move back to the Sunday starting their week, since DayOfWeek.Sunday is 0.
            DateTime dtWeekStart = dt.Date.AddDays((-1) * (int)dt.DayOfWeek);
            DateTime startWeekStart = startDate.Date.AddDays((-1) * (int)startDate.DayOfWeek);
            // Counts whole weeks between the week starts, so the count runs on across year boundaries.
            int weeks = (int)Math.Round((dtWeekStart - startWeekStart).TotalDays / 7);
            return Math.Abs(weeks) % RecursEveryPeriod == 0;
        }

        /// <summary>
        /// The first selected weekday on or after DurationStartDate, keeping the start's time of
        /// day; with None the start date is returned unchanged.
        /// </summary>
        public DateTime DurationStartDateEx
        {
            get
            {
                DateTime actualDurationStartDate = DurationStartDate;

                if (SelectedDay == ScheduleDayOfWeek.None)
                    return DurationStartDate;
                // Walks forward a day at a time. Example: start Friday, Monday selected, period 2:
                // Saturday, Sunday, a 7-day skip to the next Sunday, then Monday, two weeks after
                // the start's week.
                while (!IsInSelectedDay(actualDurationStartDate))
                {
                    actualDurationStartDate = actualDurationStartDate.AddDays(1);
                    if (RecursEveryPeriod > 1)
                    {
                        // A week starts on Sunday, as in IsValidWeek, also across year boundaries.
                        if (actualDurationStartDate.DayOfWeek == DayOfWeek.Sunday)
                        {
                            actualDurationStartDate = actualDurationStartDate.AddDays((RecursEveryPeriod - 1) * 7);
                        }
                    }
                }
                return actualDurationStartDate;
            }
        }
        /// <summary>
        /// Returns the first selected weekday in a valid week on or after dt; with no weekday
        /// selected, dt comes back unchanged.
        /// </summary>
        protected DateTime GetNearestValidDate(DateTime dt)
        {
            DateTime currDateTime = dt;
            if (SelectedDay == ScheduleDayOfWeek.None)
                return dt;
            // Leaves an invalid week in whole weeks, then restarts at that week's Sunday so its
            // earlier days are checked too.
            if (!IsValidWeek(currDateTime))
            {
                while (!IsValidWeek(currDateTime))
                {
                    currDateTime = EMDateTime.AddWeeks(currDateTime, 1);
                }
                currDateTime = currDateTime.AddDays((-1) * (int)currDateTime.DayOfWeek);
            }
            // Stepping into an invalid week restarts the search there. Example: period 2, Tuesday
            // selected, dt a Thursday of a valid week: Friday, Saturday, then an invalid Sunday,
            // so the recursion returns the Tuesday of the next valid week.
            while (!IsInSelectedDay(currDateTime))
            {
                currDateTime = currDateTime.AddDays(1);
                if (!IsValidWeek(currDateTime))
                    return GetNearestValidDate(currDateTime);
            }
            return currDateTime;
        }

        #endregion //Helpers

        #region Implements
        public override DateTime? NextRuntime
        {
            get
            {
                DateTime actualStartTime;
                // Starts from the first selected day on or after the start date.
                DateTime currDateTime = DurationStartDateEx;
                double runAfter;
                TimeSpan sighDate;

                if (DurationEndDate != null)
                    if (DateTime.Now > (DateTime)DurationEndDate)
                        return null;

                // Before the first run it is used as is; otherwise the nearest valid selected day
                // on or after today.
                if (DateTime.Now < currDateTime)
                    currDateTime = currDateTime = currDateTime;
                else
                    currDateTime = GetNearestValidDate(DateTime.Now.Date);

                // Keeps the run day so the window end stays measured from it.
                actualStartTime = currDateTime;
                if (DailyFrequencyType == ScheduleDailyFrequencyType.OneTime)
                {
                    currDateTime = currDateTime.Add(new TimeSpan(DailyOccursOnceTime.Value.Hours, DailyOccursOnceTime.Value.Minutes, DailyOccursOnceTime.Value.Seconds));
                    sighDate = currDateTime.Subtract(DateTime.Now);
                    // Too close or already run: the next valid selected day after this one. The
                    // result is not rebuilt from its date as in the monthly schedule, so it keeps
                    // whatever time of day GetNearestValidDate returns.
                    if (sighDate.TotalMilliseconds < MillisecondsRuntimeAccuracy ||
                        LastRuntimeStamp != null && LastRuntimeStamp >= currDateTime)
                        currDateTime = GetNearestValidDate(currDateTime.AddDays(1));
                }
                else
                {

                    // The window logic mirrors the daily schedule, but rolls over to the next
                    // valid selected day.
                    if (DateTime.Now < currDateTime.Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds)))
                    {
                        currDateTime = currDateTime.Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
                    }
                    else if (DateTime.Now > currDateTime.Add(new TimeSpan(DailyEndTime.Value.Hours, DailyEndTime.Value.Minutes, DailyEndTime.Value.Seconds)))
                    {
                        currDateTime = GetNearestValidDate(currDateTime.AddDays(1)).Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
                    }
                    else
                    {
                        currDateTime = currDateTime.Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
                        // Rounds the elapsed minutes up to the next multiple of DailyOccursEvery,
                        // as the daily schedule does.
                        runAfter = Math.Floor(DateTime.Now.Subtract(currDateTime).TotalMinutes);
                        currDateTime = currDateTime.AddMinutes(Math.Ceiling(runAfter / DailyOccursEvery.Value) * DailyOccursEvery.Value);
                        sighDate = currDateTime.Subtract(DateTime.Now);
                        if (sighDate.TotalMilliseconds < MillisecondsRuntimeAccuracy ||
                        LastRuntimeStamp != null && LastRuntimeStamp >= currDateTime)
                            currDateTime = currDateTime.AddMinutes(DailyOccursEvery.Value);
                        sighDate = currDateTime.Subtract(DateTime.Now);
                        // Past the window end or still too close: the start time on the next valid
                        // selected day after the run day.
                        if (sighDate.TotalMilliseconds < MillisecondsRuntimeAccuracy || currDateTime > actualStartTime.Add(new TimeSpan(DailyEndTime.Value.Hours, DailyEndTime.Value.Minutes, DailyEndTime.Value.Seconds)))
                        {
                            currDateTime = GetNearestValidDate(actualStartTime.AddDays(1)).Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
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

        #region IEquatable<ScheduleRecurrentWeekly> Members

        /// <summary>
        /// Equal when the base comparison holds and the period and the whole flag set match.
        /// </summary>
        public bool Equals(ScheduleRecurrentWeekly obj)
        {
            if (obj == null)
                return false;
            if (base.Equals(obj))
            {
                if (RecursEveryPeriod != obj.RecursEveryPeriod ||
                    SelectedDay != obj.SelectedDay)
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
            ScheduleRecurrentWeekly objEx = obj as ScheduleRecurrentWeekly;
            if (objEx == null)
                return base.Equals(obj);
            return Equals(objEx);
        }
        public override string Summary
        {
            get
            {
                // The text is built by the shared ScheduleBase helper from the current settings.
                return ScheduleBase.GenerateRecWeeklySummary(Type, RecurrentType, DurationStartDate, DurationEndDate, DailyOccursEvery, DailyFrequencyType, DailyOccursOnceTime, DailyStartTime, DailyEndTime, RecursEveryPeriod, SelectedDay);
            }
        }
        #endregion

    }
}
