/*
 * Records one run as two timestamps; ScheduleAction.PreRunAction creates each entry with both set
 * to the same start time.
 */
using System;



namespace HelperLibrary.ScheduleEngine {
    public class ScheduleHistoryItem {
        public ScheduleHistoryItem() {
        }

        public ScheduleHistoryItem(DateTime runtime, DateTime runtimeStamp) {
            Runtime = runtime;
            RuntimeStamp = runtimeStamp;
        }

        public DateTime RuntimeStamp { get; set; }
        public DateTime Runtime { get; set; }
    }
}
