/*
 * Computes when a schedule that repeats every N months should next run. It runs either on a fixed
 * day of the month (Day mode) or on the Week-th SelectedDay of the month (WeekOrder mode), with
 * the same once-a-day or interval-within-window times as the sibling schedules.
 * DurationStartDateEx finds the first run date, and GetNearestValidDate jumps from it in whole
 * periods to the first run date on or after a given date. NextRuntime combines the two with the
 * daily time rules. DateTime.MaxValue serves as the sentinel for no possible first run, which
 * NextRuntime turns into null.
 */
using System;

namespace HelperLibrary.ScheduleEngine
{
    public class ScheduleRecurrentMonthly : ScheduleRecurrentBase, IEquatable<ScheduleRecurrentMonthly>
    {
        #region Attributes
        private int recursEveryPeriod;
        /// <summary>
        /// Nullable; Day mode needs it set, because DurationStartDateEx casts it to int.
        /// </summary>
        private int? day;
        private ScheduleDayOfWeekEx selectedDay;
        private ScheduleMonthlyFrequencyType monthlyFrequencyType;
        /// <summary>
        /// Defaults to the first occurrence of SelectedDay in the month.
        /// </summary>
        private ScheduleWeekOrder week = ScheduleWeekOrder.First;
        #endregion //Attributes
        #region Properties
        public ScheduleWeekOrder Week { get { return week; } set { week = value; } }
        public ScheduleMonthlyFrequencyType MonthlyFrequencyType { get { return monthlyFrequencyType; } set { monthlyFrequencyType = value; } }
        /// <summary>
        /// The getter clamps to 1..31 and passes null through, since comparisons with null are
        /// false. The setter rejects values outside 1..31 with ScheduleException and accepts null
        /// for the same reason.
        /// </summary>
        public int? Day
        {
            get { if (day < 1) return 1; else if (day > 31) return 31; return day; }
            set
            {
                if (value < 1 || value > 31)
                    throw new ScheduleException("Invalid day of month, it must be between 1 and 31.");
                day = value;
            }
        }
        /// <summary>
        /// When unset (None), the getter substitutes the value EMDateTime gives for the current
        /// date. Reads, Equals and the summary can therefore change from day to day.
        /// </summary>
        public ScheduleDayOfWeekEx SelectedDay
        {
            get
            {
                if (selectedDay == ScheduleDayOfWeekEx.None)
                    return EMDateTime.GetScheduleDayOfWeekEx(DateTime.Now);
                else
                    return selectedDay;
            }
            set { selectedDay = value; }
        }
        /// <summary>
        /// Number of months between run months; reads below 1 become 1, writes below 1 throw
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
        public ScheduleRecurrentMonthly()
        {
            Type = ScheduleType.Recurrent;
            RecurrentType = ScheduleRecurrentType.Monthly;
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
        public ScheduleRecurrentMonthly(int scheduleID)
            : this()
        {
            ScheduleID = scheduleID;
        }
        /// <summary>
        /// Assigns through the validating setters, so a period below 1 or a day outside 1..31
        /// throws ScheduleException here.
        /// </summary>
        public ScheduleRecurrentMonthly(DateTime durationStartDate, DateTime? durationEndDate, TimeSpan? dailyOccursOnceTime, TimeSpan? dailyStartTime, TimeSpan? dailyEndTime, int? dailyOccursEvery, int recursEveryPeriod, ScheduleDayOfWeekEx selectedDay, int? day, ScheduleMonthlyFrequencyType monthlyFrequencyType, ScheduleWeekOrder week, ScheduleDailyFrequencyType dailyFreq)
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
            Day = day;
            MonthlyFrequencyType = monthlyFrequencyType;
            Week = week;
            DailyFrequencyType = dailyFreq;
        }
        #endregion //Constructors & Distructor
        /// <summary>
        /// Compares month numbers only. With a first run in March and a period of 2, May and
        /// January pass and April does not.
        /// </summary>
        protected bool IsValidMonth(DateTime dt)
        {
            return Math.Abs(dt.Month - DurationStartDateEx.Month) % RecursEveryPeriod == 0;
        }
        /// <summary>
        /// In Day mode, the first run is the Day-th of the first month on or after the start that
        /// has that many days. In WeekOrder mode, it is the Week-th SelectedDay. DateTime.MaxValue
        /// is returned when neither can be found.
        /// </summary>
        public DateTime DurationStartDateEx
        {
            get
            {
                DateTime actualDurationStartDate = DurationStartDate;
                DateTime? returnedVal;

                if (SelectedDay == ScheduleDayOfWeekEx.None)
                    return DurationStartDate;

                if (MonthlyFrequencyType == ScheduleMonthlyFrequencyType.Day)
                {
                    // Counts month steps, so a Day that never fits gives up after 100 tries.
                    // Example: Day 31 with a period of 12, starting in April, always lands in
                    // April.
                    int _tmp = 0;
                    // A Day before the start day in its month moves one period on, as a weekday
                    // position does below.
                    if (Day < actualDurationStartDate.Day)
                        actualDurationStartDate = actualDurationStartDate.AddMonths(RecursEveryPeriod);
                    // Skips months too short for Day in whole periods. Example: Day 30, start Feb
                    // 5 of a non-leap year, period 1: February has 28 days, so March 5 is tried
                    // and then moved to March 30.
                    while (Day > DateTime.DaysInMonth(actualDurationStartDate.Year, actualDurationStartDate.Month))
                    {
                        actualDurationStartDate = actualDurationStartDate.AddMonths(RecursEveryPeriod);
                        _tmp++;
                        if (_tmp >= 100)
                            return DateTime.MaxValue;
                    }
                    // Moves within the month to Day.
                    actualDurationStartDate = actualDurationStartDate.AddDays(((int)Day) - actualDurationStartDate.Day);
                }
                else
                {
                    // A null result from GetDay is reported as the MaxValue sentinel.
                    returnedVal = EMDateTime.GetDay(actualDurationStartDate, Week, SelectedDay);
                    if (returnedVal == null)
                        return DateTime.MaxValue;
                    // A position earlier than the start date moves one period on.
                    if (DateTime.Compare((DateTime)returnedVal, actualDurationStartDate) < 0)
                        actualDurationStartDate = ((DateTime)returnedVal).AddMonths(RecursEveryPeriod);
                    else
                        actualDurationStartDate = (DateTime)returnedVal;
                }
                return actualDurationStartDate;
            }
        }
        /// <summary>
        /// Returns the first run date on or after dt, reached from DurationStartDateEx in whole
        /// periods. A dt before the first run returns the first run itself, and the MaxValue
        /// sentinel is passed straight through.
        /// </summary>
        protected DateTime GetNearestValidDate(DateTime dt)
        {
            DateTime currDateTime = dt;
            DateTime actualDurationStartDate = DurationStartDateEx;
            double monthsToSighDate = 0;
            if (actualDurationStartDate == DateTime.MaxValue)
                return actualDurationStartDate;
            currDateTime = actualDurationStartDate;
            // Counts whole calendar months between the first run and dt by adding up month
            // lengths. Example: first run Jan 10, dt Apr 15 of a non-leap year (95 days): totals
            // 31, 59 and 90 fit, 120 does not, so 3 months.
            double daysToSighDate = dt.Subtract(actualDurationStartDate).TotalDays;
            double _tmpDaysLeft = 0;
            double _tmpDaysInMonth = 0;
            DateTime _tmpDateTime = actualDurationStartDate;
            while (_tmpDaysLeft <= daysToSighDate)
            {
                _tmpDateTime = _tmpDateTime.AddDays(_tmpDaysInMonth);
                double daysInMonth = DateTime.DaysInMonth(_tmpDateTime.Year, _tmpDateTime.Month);
                _tmpDaysInMonth = daysInMonth > _tmpDateTime.Day ? daysInMonth : daysInMonth;
                _tmpDaysLeft += _tmpDaysInMonth;
                if (_tmpDaysLeft <= daysToSighDate)
                    monthsToSighDate++;
            }
            // Jumps back to the last multiple of the period, then the loop below steps one period
            // at a time until the run date reaches dt. With period 2, the 3 months above become 2,
            // giving Mar 10; that is before Apr 15, so May 10 is returned.
            if (monthsToSighDate > 0)
                currDateTime = currDateTime.AddMonths((int)Math.Floor(monthsToSighDate / RecursEveryPeriod) * RecursEveryPeriod);
            // Month stepping keeps the first run's day number, so in WeekOrder mode the Week-th
            // SelectedDay of each month reached is compared and returned.
            DateTime runDay;
            while ((runDay = MonthlyFrequencyType == ScheduleMonthlyFrequencyType.WeekOrder ? EMDateTime.GetDay(currDateTime, Week, SelectedDay) ?? currDateTime : currDateTime) < dt)
                currDateTime = currDateTime.AddMonths(RecursEveryPeriod);
            return runDay;
        }
        #region Implements
        public override DateTime? NextRuntime
        {
            get
            {
                DateTime actualStartTime;
                DateTime currDateTime = DurationStartDateEx;
                double runAfter;
                TimeSpan sighDate;
                DateTime? returnedValue;

                // The MaxValue sentinel means the settings can never produce a run.
                if (currDateTime == DateTime.MaxValue)
                    return null;
                if (DurationEndDate != null)
                    if (DateTime.Now > (DateTime)DurationEndDate)
                        return null;

                // Before the first run, the first run date is used as is; otherwise the nearest
                // valid run date on or after today.
                if (DateTime.Now < currDateTime)
                    currDateTime = currDateTime = currDateTime;
                else
                    currDateTime = GetNearestValidDate(DateTime.Now.Date);

                // Turns the chosen month's date into its Week-th SelectedDay; a null result leaves
                // the date unchanged.
                if (MonthlyFrequencyType == ScheduleMonthlyFrequencyType.WeekOrder)
                {
                    returnedValue = EMDateTime.GetDay(currDateTime, Week, SelectedDay);
                    if (returnedValue != null)
                        currDateTime = (DateTime)returnedValue;
                }
                // Keeps the run day so the window end stays measured from it.
                actualStartTime = currDateTime;
                if (DailyFrequencyType == ScheduleDailyFrequencyType.OneTime)
                {
                    currDateTime = currDateTime.Add(new TimeSpan(DailyOccursOnceTime.Value.Hours, DailyOccursOnceTime.Value.Minutes, DailyOccursOnceTime.Value.Seconds));
                    sighDate = currDateTime.Subtract(DateTime.Now);
                    // Too close, past, or already run: searches for the next valid run date after
                    // that day.
                    if (sighDate.TotalMilliseconds < MillisecondsRuntimeAccuracy ||
                        LastRuntimeStamp != null && LastRuntimeStamp >= currDateTime)
                        currDateTime = GetNearestValidDate(currDateTime.AddDays(1));
                    // Rebuilds the result from the date plus the once-time, so any time of day
                    // carried from DurationStartDate through GetNearestValidDate is dropped.
                    currDateTime = new DateTime(currDateTime.Year, currDateTime.Month, currDateTime.Day, DailyOccursOnceTime.Value.Hours, DailyOccursOnceTime.Value.Minutes, DailyOccursOnceTime.Value.Seconds);
                }
                else
                {

                    // The window logic mirrors the daily schedule. Rolling over, though, goes to
                    // the next valid run date found from the following day, not to a fixed day
                    // count.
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
                        // run date.
                        if (sighDate.TotalMilliseconds < MillisecondsRuntimeAccuracy || currDateTime > actualStartTime.Add(new TimeSpan(DailyEndTime.Value.Hours, DailyEndTime.Value.Minutes, DailyEndTime.Value.Seconds)))
                        {
                            currDateTime = GetNearestValidDate(currDateTime.AddDays(1)).Add(new TimeSpan(DailyStartTime.Value.Hours, DailyStartTime.Value.Minutes, DailyStartTime.Value.Seconds));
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

        #region IEquatable<ScheduleRecurrentMonthly> Members

        /// <summary>
        /// Compares the getters, so an unset SelectedDay counts as today's value and an unset
        /// period as 1.
        /// </summary>
        public bool Equals(ScheduleRecurrentMonthly obj)
        {
            if (obj == null)
                return false;
            if (base.Equals(obj))
            {
                if (RecursEveryPeriod != obj.RecursEveryPeriod ||
                    SelectedDay != obj.SelectedDay ||
                    Day != obj.Day ||
                    Week != obj.Week ||
                    MonthlyFrequencyType != obj.MonthlyFrequencyType)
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
            ScheduleRecurrentMonthly objEx = obj as ScheduleRecurrentMonthly;
            if (objEx == null)
                return base.Equals(obj);
            return Equals(objEx);
        }
        public override string Summary
        {
            get
            {
                // Passes the week field directly and the other settings through their getters.
                return ScheduleBase.GenerateRecMonthlySummary(Type, RecurrentType, DurationStartDate, DurationEndDate, DailyOccursEvery, DailyFrequencyType, DailyOccursOnceTime, DailyStartTime, DailyEndTime, RecursEveryPeriod, SelectedDay, MonthlyFrequencyType, week, Day);
            }
        }

        #endregion
    }
}
