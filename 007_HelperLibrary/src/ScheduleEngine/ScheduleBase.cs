using System;

namespace HelperLibrary.ScheduleEngine
{
    /// <summary>
    /// Base of every schedule: its ID, its actions and the history of its runs. Schedules are
    /// ordered and found by ScheduleID, as the engine's sorted list needs.
    /// </summary>
    public abstract class ScheduleBase : IComparable, IComparable<ScheduleBase>, IEquatable<ScheduleBase>
    {
        /// <summary>
        /// The engine polls its schedules about once a second.
        /// </summary>
        protected const int MillisecondsPoll = 1000;

        private ArrayListSlim<IScheduleAction> actions = new ArrayListSlim<IScheduleAction>();
        private ArrayListSlim<ScheduleHistoryItem> history = new ArrayListSlim<ScheduleHistoryItem>();
        private DateTime? lastValidRuntime;

        /// <summary>
        /// An action joined Actions; the engine takes it into its list of all actions.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction>> ActionInserted;

        /// <summary>
        /// An action left Actions; the engine drops it from its list of all actions.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction>> ActionRemoved;

        public ScheduleType Type { get; protected set; }

        public int ScheduleID { get; set; }

        /// <summary>
        /// The engine that holds this schedule; set and cleared by the engine.
        /// </summary>
        public SchedulerEngine Engine { get; internal set; }

        public ArrayListSlim<IScheduleAction> Actions
        {
            get { return actions; }
        }

        public ArrayListSlim<ScheduleHistoryItem> History
        {
            get { return history; }
        }

        /// <summary>
        /// Stamp of the latest run recorded in History, by the engine or by an action; null before
        /// the first run.
        /// </summary>
        public DateTime? LastRuntimeStamp
        {
            get
            {
                int count = History.Count;

                if (count == 0)
                {
                    return null;
                }

                return History[count - 1].RuntimeStamp;
            }
        }

        /// <summary>
        /// The next time the actions are due, or null when the schedule will not run.
        /// </summary>
        public abstract DateTime? NextRuntime { get; }

        /// <summary>
        /// True when the engine must run the schedule at this poll.
        /// </summary>
        public virtual bool IsNextRuntimeValid
        {
            get { return IsDue(0); }
        }

        /// <summary>
        /// A next runtime is due when it falls less than two polls after the time that the schedule
        /// moves it on (millisecondsAhead before it), so one or two polls see it whatever their
        /// drift; each value is reported once, so its actions run once.
        /// </summary>
        protected bool IsDue(int millisecondsAhead)
        {
            DateTime? nextRuntime = NextRuntime;

            if (nextRuntime == null || nextRuntime == lastValidRuntime ||
                nextRuntime.Value.Subtract(DateTime.Now).TotalMilliseconds >= millisecondsAhead + 2 * MillisecondsPoll)
            {
                return false;
            }

            lastValidRuntime = nextRuntime;
            return true;
        }

        public virtual string Summary
        {
            get
            {
                return GenerateSummary(
                    Type, null, ScheduleRecurrentType.None, null, null, null, ScheduleDailyFrequencyType.None, null, null, null, 0, 0, ScheduleMonthlyFrequencyType.Day,
                                     ScheduleWeekOrder.First, null, "schedule", null);
            }
        }

        /// <summary>
        /// Called after an action joined Actions: the action points at this schedule.
        /// </summary>
        protected void PostAddAction(IScheduleAction action)
        {
            action.Schedule = this;

            if (ActionInserted != null)
            {
                ActionInserted(this, new EventArgs<IScheduleAction>(action));
            }
        }

        /// <summary>
        /// Called after an action left Actions: the action no longer points at this schedule.
        /// </summary>
        protected void PostRemoveAction(IScheduleAction action)
        {
            if (ActionRemoved != null)
            {
                ActionRemoved(this, new EventArgs<IScheduleAction>(action));
            }

            if (action.Schedule == this)
            {
                action.Schedule = null;
            }
        }

        public virtual bool Equals(ScheduleBase obj)
        {
            if (obj == null)
            {
                return false;
            }

            return ScheduleID == obj.ScheduleID && Type == obj.Type;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ScheduleBase);
        }

        public override int GetHashCode()
        {
            return ScheduleID;
        }

        public int CompareTo(ScheduleBase other)
        {
            if (other == null)
            {
                return 1;
            }

            return ScheduleID.CompareTo(other.ScheduleID);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as ScheduleBase);
        }

        /// <summary>
        /// Describes a schedule in one sentence; the arguments that its type does not use are
        /// ignored. scheduleName names the schedule in the sentence on its duration.
        /// </summary>
        public static string GenerateSummary(ScheduleType type, DateTime? launchDateTime, ScheduleRecurrentType recurrentType,
            DateTime? durationStartDate, DateTime? durationEndDate, int? dailyOccursEvery, ScheduleDailyFrequencyType dailyFrequencyType,
            TimeSpan? dailyOccursOnceTime, TimeSpan? dailyStartTime, TimeSpan? dailyEndTime, int recursEveryPeriod,
            ScheduleDayOfWeek weeklySelectedDay, ScheduleMonthlyFrequencyType monthlyFrequencyType, ScheduleWeekOrder week,
            int? day, string scheduleName, ScheduleDayOfWeekEx? monthlySelectedDay)
        {
            string summary;

            switch (type)
            {
                case ScheduleType.RunOnce:
                    return string.Format("Occurs on {0:d} at {0:T}.", launchDateTime);
                case ScheduleType.OnStartup:
                    return "Occurs each time the engine starts.";
                case ScheduleType.Recurrent:
                    break;
                default:
                    return string.Empty;
            }

            switch (recurrentType)
            {
                case ScheduleRecurrentType.Daily:
                    summary = string.Format("Occurs every {0} day(s)", recursEveryPeriod);
                    break;
                case ScheduleRecurrentType.Weekly:
                    summary = string.Format("Occurs every {0} week(s) on {1}", recursEveryPeriod, weeklySelectedDay);
                    break;
                case ScheduleRecurrentType.Monthly:
                    if (monthlyFrequencyType == ScheduleMonthlyFrequencyType.Day)
                        summary = string.Format("Occurs every {0} month(s) on day {1}", recursEveryPeriod, day);
                    else
                        summary = string.Format("Occurs every {0} month(s) on the {1} {2}", recursEveryPeriod, week, monthlySelectedDay);
                    break;
                default:
                    return string.Empty;
            }

            if (dailyFrequencyType == ScheduleDailyFrequencyType.OneTime)
                summary += string.Format(" at {0}", dailyOccursOnceTime);
            else if (dailyFrequencyType == ScheduleDailyFrequencyType.MultipleTimes)
                summary += string.Format(" every {0} minute(s) between {1} and {2}", dailyOccursEvery, dailyStartTime, dailyEndTime);

            summary += string.Format(". The {0} is used from {1:d}", scheduleName, durationStartDate);

            if (durationEndDate != null)
                summary += string.Format(" until {0:d}", durationEndDate);

            return summary + ".";
        }

        public static string GenerateRecDailySummary(ScheduleType type, ScheduleRecurrentType recurrentType, DateTime durationStartDate, DateTime? durationEndDate,
            int? dailyOccursEvery, ScheduleDailyFrequencyType dailyFrequencyType, TimeSpan? dailyOccursOnceTime, TimeSpan? dailyStartTime, TimeSpan? dailyEndTime,
            int recursEveryPeriod)
        {
            return GenerateSummary(type, null, recurrentType, durationStartDate, durationEndDate, dailyOccursEvery, dailyFrequencyType, dailyOccursOnceTime,
                dailyStartTime, dailyEndTime, recursEveryPeriod, 0, ScheduleMonthlyFrequencyType.Day, ScheduleWeekOrder.First, null, "schedule", null);
        }

        public static string GenerateRecWeeklySummary(ScheduleType type, ScheduleRecurrentType recurrentType, DateTime durationStartDate, DateTime? durationEndDate,
            int? dailyOccursEvery, ScheduleDailyFrequencyType dailyFrequencyType, TimeSpan? dailyOccursOnceTime, TimeSpan? dailyStartTime, TimeSpan? dailyEndTime,
            int recursEveryPeriod, ScheduleDayOfWeek selectedDay)
        {
            return GenerateSummary(type, null, recurrentType, durationStartDate, durationEndDate, dailyOccursEvery, dailyFrequencyType, dailyOccursOnceTime,
                dailyStartTime, dailyEndTime, recursEveryPeriod, selectedDay, ScheduleMonthlyFrequencyType.Day, ScheduleWeekOrder.First, null, "schedule", null);
        }

        public static string GenerateRecMonthlySummary(ScheduleType type, ScheduleRecurrentType recurrentType, DateTime durationStartDate, DateTime? durationEndDate,
            int? dailyOccursEvery, ScheduleDailyFrequencyType dailyFrequencyType, TimeSpan? dailyOccursOnceTime, TimeSpan? dailyStartTime, TimeSpan? dailyEndTime,
            int recursEveryPeriod, ScheduleDayOfWeekEx selectedDay, ScheduleMonthlyFrequencyType monthlyFrequencyType, ScheduleWeekOrder week, int? day)
        {
            return GenerateSummary(type, null, recurrentType, durationStartDate, durationEndDate, dailyOccursEvery, dailyFrequencyType, dailyOccursOnceTime,
                dailyStartTime, dailyEndTime, recursEveryPeriod, 0, monthlyFrequencyType, week, day, "schedule", selectedDay);
        }
    }
}
