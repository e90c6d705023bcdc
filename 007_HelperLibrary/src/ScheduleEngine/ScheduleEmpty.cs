/*
 * A schedule whose NextRuntime is always null, so it never reports a time to run. It still
 * forwards each action added to or removed from its Actions list to the base class's PostAddAction
 * and PostRemoveAction.
 */
using System;



namespace HelperLibrary.ScheduleEngine {
    public class ScheduleEmpty : ScheduleBase, System.IEquatable<ScheduleOnStartup> {
        public ScheduleEmpty() {
            // Type is set to OnStartup, the same value ScheduleOnStartup uses.
            Type = ScheduleType.OnStartup;
            this.Actions.Inserted += new EventHandler<EventArgs<IScheduleAction>>(Actions_Inserted);
            this.Actions.Removed += new EventHandler<EventArgs<IScheduleAction>>(Actions_Removed);
        }

        void Actions_Removed(object sender, EventArgs<IScheduleAction> e) {
            PostRemoveAction(e.Tag);
        }

        void Actions_Inserted(object sender, EventArgs<IScheduleAction> e) {
            PostAddAction(e.Tag);
        }

        public ScheduleEmpty(int scheduleID)
            : this() {
            ScheduleID = scheduleID;
        }

        public override DateTime? NextRuntime {
            get { return null; }
        }

        /// <summary>
        /// No fields are added here, so equality is the base comparison, and null is never equal.
        /// </summary>
        public bool Equals(ScheduleOnStartup obj) {
            if (obj == null) {
                return false;
            }

            return base.Equals(obj);
        }

        public override string Summary {
            get {
                return GenerateSummary(
                     Type, null, ScheduleRecurrentType.None, null, null, null, ScheduleDailyFrequencyType.None, null, null, null, 0, 0, ScheduleMonthlyFrequencyType.Day,
                                          ScheduleWeekOrder.First, null, "schedule", null);
            }
        }
    }
}
