/*
 * Schedules a single run at LaunchDateTime. NextRuntime reports that time while it has not passed
 * and no run has been stamped, and null after that. Equality adds LaunchDateTime to the base
 * comparison, and insertions and removals in Actions are forwarded to PostAddAction and
 * PostRemoveAction.
 */
using System;



namespace HelperLibrary.ScheduleEngine {
    public class ScheduleRunOnce : ScheduleBase, System.IEquatable<ScheduleRunOnce> {
        public ScheduleRunOnce() {
            Type = ScheduleType.RunOnce;
            this.Actions.Inserted += new EventHandler<EventArgs<IScheduleAction>>(Actions_Inserted);
            this.Actions.Removed += new EventHandler<EventArgs<IScheduleAction>>(Actions_Removed);
        }

        void Actions_Removed(object sender, EventArgs<IScheduleAction> e) {
            PostRemoveAction(e.Tag);
        }

        void Actions_Inserted(object sender, EventArgs<IScheduleAction> e) {
            PostAddAction(e.Tag);
        }

        public ScheduleRunOnce(int scheduleID)
            : this() {
            ScheduleID = scheduleID;
        }

        public ScheduleRunOnce(DateTime launchDateTime)
            : this() {
            LaunchDateTime = launchDateTime;
        }

        /// <summary>
        /// Stays DateTime.MinValue unless set, which is always in the past, so NextRuntime returns
        /// null for such a schedule.
        /// </summary>
        private DateTime launchDateTime;

        public DateTime LaunchDateTime {
            get { return launchDateTime; }
            set { launchDateTime = value; }
        }

        public override DateTime? NextRuntime {
            get {
                // Any stamped run ends the schedule for good, whatever the launch time.
                if (Engine == null || LastRuntimeStamp != null) {
                    return null;
                }

                // Now is cut to whole seconds, so a launch inside the current second still counts:
                // at 10:15:30.700 a launch at 10:15:30.200 is returned, but one at 10:15:29.900
                // gives null.
                if (LaunchDateTime >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second)) {
                    return LaunchDateTime;
                }
                else {
                    return null;
                }
            }
        }

        public bool Equals(ScheduleRunOnce obj) {
            if (obj == null) {
                return false;
            }

            // Two run-once schedules must pass the base comparison and also share the same launch
            // time.
            if (base.Equals(obj)) {
                if (LaunchDateTime != obj.LaunchDateTime) {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Schedules of another type fall back to the base comparison, while a ScheduleRunOnce also
        /// needs a matching LaunchDateTime.
        /// </summary>
        public override bool Equals(ScheduleBase obj) {
            ScheduleRunOnce valueCompare = obj as ScheduleRunOnce;
            if (valueCompare == null) {
                return base.Equals(obj);
            }

            return Equals(valueCompare);
        }

        public override string Summary {
            get {
                // Unlike the startup schedule, the launch time is passed as the second argument.
                return GenerateSummary(
                    Type, LaunchDateTime, ScheduleRecurrentType.None, null, null, null, ScheduleDailyFrequencyType.None, null, null, null, 0, 0, ScheduleMonthlyFrequencyType.Day,
                                     ScheduleWeekOrder.First, null, "schedule", null);
            }
        }
    }
}
