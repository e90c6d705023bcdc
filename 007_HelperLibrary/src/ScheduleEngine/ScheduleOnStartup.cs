/*
 * Runs its actions once per engine start. NextRuntime reports the current time as due until a run
 * is stamped at or after the engine's StartDate, and then reports nothing. The constructor
 * forwards insertions and removals in Actions to the base class's PostAddAction and
 * PostRemoveAction.
 */
using System;



namespace HelperLibrary.ScheduleEngine {
    public class ScheduleOnStartup : ScheduleBase, System.IEquatable<ScheduleOnStartup> {
        public ScheduleOnStartup() {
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

        public ScheduleOnStartup(int scheduleID)
            : this() {
            ScheduleID = scheduleID;
        }

        public override DateTime? NextRuntime {
            get {
                // Without an engine, no run time is reported.
                if (Engine != null) {
                    // Once a run is stamped at or after the engine's latest start, the schedule is
                    // spent until the next start. With no stamp or no start date, it is still due.
                    if (LastRuntimeStamp != null && Engine.StartDate != null && LastRuntimeStamp.Value >= Engine.StartDate.Value) {
                        return null;
                    }

                    // Returning the current time makes the schedule due at once on every query
                    // until a run is stamped.
                    return DateTime.Now;
                }

                return null;
            }
        }

        public bool Equals(ScheduleOnStartup obj) {
            if (obj == null) {
                return false;
            }

            // No fields are added here, so a ScheduleOnStartup compares by the base check alone.
            return base.Equals(obj);
        }

        /// <summary>
        /// A ScheduleBase of another type falls back to the base comparison, and a
        /// ScheduleOnStartup goes through the typed overload above.
        /// </summary>
        public override bool Equals(ScheduleBase obj) {
            ScheduleOnStartup valueCompare = obj as ScheduleOnStartup;
            if (valueCompare == null) {
                return base.Equals(obj);
            }

            return Equals(valueCompare);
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
