using System;

namespace Examples
{
    /// <summary>
    /// HelperLibrary: its utilities, a scheduler run, then a form hosting its controls.
    /// </summary>
    public static class HelperLibraryExample
    {
        public static void Run(string[] args)
        {
            Utilities();
            Scheduler();
            Controls(args);
        }

        static void Utilities()
        {
        }

        static void Scheduler()
        {
            // A run-once schedule 3 s from now and a daily one 5 s from now, each with one action.
            DateTime now = DateTime.Now;
            DateTime launch = now.Date.AddSeconds(Math.Floor(now.TimeOfDay.TotalSeconds) + 3);
            var engine = new HelperLibrary.ScheduleEngine.SchedulerEngine();
            engine.Schedules.BinaryAdd(new HelperLibrary.ScheduleEngine.ScheduleRunOnce(launch) { ScheduleID = 1 });
            engine.Schedules.BinaryAdd(new HelperLibrary.ScheduleEngine.ScheduleRecurrentDaily(launch.Date, null, launch.AddSeconds(2).TimeOfDay,
                null, null, null, 1, HelperLibrary.ScheduleEngine.ScheduleDailyFrequencyType.OneTime) { ScheduleID = 2 });
            engine.AddAction(1, new HelperLibrary.ScheduleEngine.ScheduleAction(1) { ActionName = "run-once action", Enabled = true });
            engine.AddAction(2, new HelperLibrary.ScheduleEngine.ScheduleAction(2) { ActionName = "daily action", Enabled = true });
            engine.ActionLaunched += (s, e) => Console.WriteLine("{0:HH:mm:ss.fff} {1} fired", DateTime.Now, e.Tag.ActionName);

            foreach (var schedule in engine.Schedules)
                Console.WriteLine("schedule {0}: {1} Next run {2:HH:mm:ss}.", schedule.ScheduleID, schedule.Summary, schedule.NextRuntime);
            Console.WriteLine("{0:HH:mm:ss.fff} engine started", DateTime.Now);
            engine.Start();
            System.Threading.Thread.Sleep(7000);
            engine.Stop(false);
            foreach (var schedule in engine.Schedules)
                Console.WriteLine("schedule {0}: last run {1:HH:mm:ss.fff}, next run {2:yyyy-MM-dd HH:mm:ss}", schedule.ScheduleID, schedule.LastRuntimeStamp, schedule.NextRuntime);
        }

        static void Controls(string[] args)
        {
        }
    }
}
