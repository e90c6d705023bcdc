/*
 * Exercises a scheduler engine in three ways: timing tests start it, sleep past a due time, stop
 * it and count runs through an interlocked counter; date tests read NextRuntime or the base
 * class's nearest-valid-date method through small probe subclasses; bookkeeping tests add, move,
 * remove and bulk-update actions and schedules and check the results and raised events. Schedules
 * always go into engine.Schedules through BinaryAdd before actions are attached to them by
 * schedule ID.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using HelperLibrary;
using HelperLibrary.ScheduleEngine;
using Xunit;

namespace Tests.HelperLibrary
{
    /// <summary>
    /// Tests in a collection with DisableParallelization do not run alongside any other xUnit
    /// collection; the class body is empty because it only carries the attribute.
    /// </summary>
    [CollectionDefinition("HelperLibrary scheduler", DisableParallelization = true)]
    public class HelperLibraryScheduler
    {
    }

    /// <summary>
    /// The engine polls on its own thread once a second; these run alone so that a busy thread
    /// pool does not delay its polls past a due time.
    /// </summary>
    [Collection("HelperLibrary scheduler")]
    public class ScheduleEngineTests
    {
        /// <summary>
        /// Exists only as a distinct type, so RemoveActions&lt;Marked&gt; can select these actions
        /// while a plain ScheduleAction beside them survives.
        /// </summary>
        class Marked : ScheduleAction
        {
            public Marked(int actionID) : base(actionID) { }
        }

        /// <summary>
        /// Pins a monthly schedule to week-order mode at 23:59 with OneTime frequency, varying only
        /// the start, weekday and week order.
        /// </summary>
        class MonthlyProbe : ScheduleRecurrentMonthly
        {
            public MonthlyProbe(DateTime start, ScheduleDayOfWeekEx selectedDay, ScheduleWeekOrder week)
                : base(start, null, new TimeSpan(23, 59, 0), null, null, null, 1, selectedDay, 1, ScheduleMonthlyFrequencyType.WeekOrder, week, ScheduleDailyFrequencyType.OneTime) { }

            /// <summary>
            /// Exposes the base class's GetNearestValidDate so tests can check a date on its own
            /// without the time of day.
            /// </summary>
            public DateTime Nearest(DateTime dt) { return GetNearestValidDate(dt); }
        }

        /// <summary>
        /// Pins a weekly schedule at 10:00 with OneTime frequency, varying the start, the week
        /// interval and the selected days.
        /// </summary>
        class WeeklyProbe : ScheduleRecurrentWeekly
        {
            public WeeklyProbe(DateTime start, int everyWeeks, ScheduleDayOfWeek selectedDay)
                : base(start, null, new TimeSpan(10, 0, 0), null, null, null, everyWeeks, selectedDay, ScheduleDailyFrequencyType.OneTime) { }

            public DateTime Nearest(DateTime dt) { return GetNearestValidDate(dt); }
        }

        /// <summary>
        /// The counter is a one-element array so the lambda can pass runs[0] by ref; Interlocked is
        /// used because the engine invokes the action on another thread.
        /// </summary>
        static ScheduleAction Counting(int actionID, int[] runs)
        {
            return new ScheduleAction(actionID, () => Interlocked.Increment(ref runs[0])) { Enabled = true };
        }

        static SchedulerEngine EngineWith(params ScheduleBase[] schedules)
        {
            SchedulerEngine engine = new SchedulerEngine();
            foreach (ScheduleBase schedule in schedules)
                engine.Schedules.BinaryAdd(schedule);
            return engine;
        }

        /// <summary>
        /// Truncates the current time to whole seconds, then adds the offset: at 10:15:07.640 with
        /// 2 it returns 10:15:09.000, a due time with no fractional part.
        /// </summary>
        static DateTime WholeSecondsFromNow(int seconds)
        {
            DateTime now = DateTime.Now;
            return now.Date.AddSeconds(Math.Floor(now.TimeOfDay.TotalSeconds) + seconds);
        }

        [Fact]
        public void RunOnceAndDailyTimeFireOnce()
        {
            int[] once = new int[1], daily = new int[1];
            // Both schedules fall due at the same instant, two seconds ahead; the daily one starts
            // on that date at that time of day.
            DateTime due = WholeSecondsFromNow(2);
            SchedulerEngine engine = EngineWith(new ScheduleRunOnce(due) { ScheduleID = 1 },
                new ScheduleRecurrentDaily(due.Date, null, due.TimeOfDay, null, null, null, 1, ScheduleDailyFrequencyType.OneTime) { ScheduleID = 2 });
            engine.AddAction(1, Counting(1, once));
            engine.AddAction(2, Counting(2, daily));

            engine.Start();
            // 4.5 seconds covers the due time at +2 s plus polling slack; the exact-one assertions
            // also check that neither schedule fires again within that span.
            Thread.Sleep(4500);
            engine.Stop(false);

            Assert.Equal(1, once[0]);
            Assert.Equal(1, daily[0]);
        }

        [Fact]
        public void OnStartupFiresAfterEachStart()
        {
            int[] runs = new int[1];
            // The argument is the schedule ID that AddAction refers to.
            SchedulerEngine engine = EngineWith(new ScheduleOnStartup(1));
            engine.AddAction(1, Counting(1, runs));

            engine.Start();
            Thread.Sleep(2000);
            engine.Stop(false);
            Assert.Equal(1, runs[0]);

            // Restarting the same engine fires the startup action once more, so the count becomes
            // 2.
            engine.Start();
            Thread.Sleep(1500);
            engine.Stop(false);
            Assert.Equal(2, runs[0]);
        }

        [Fact]
        public void DailyWindowNextRuntimes()
        {
            // Before the window on a future start day: its first step.
            ScheduleRecurrentDaily future = new ScheduleRecurrentDaily(new DateTime(2100, 3, 1), null, null,
                new TimeSpan(8, 0, 0), new TimeSpan(17, 0, 0), 15, 1, ScheduleDailyFrequencyType.MultipleTimes);
            // A window from 08:00 to 17:00 with 15-minute steps, starting on a future day, first
            // runs at the window start on that day.
            Assert.Equal(new DateTime(2100, 3, 1, 8, 0, 0), future.NextRuntime);

            // Inside a whole-day window stepping every hour: the next whole hour.
            ScheduleRecurrentDaily today = new ScheduleRecurrentDaily(new DateTime(2026, 1, 1), null, null,
                TimeSpan.Zero, new TimeSpan(23, 59, 59), 60, 1, ScheduleDailyFrequencyType.MultipleTimes);
            // At 14:20 this gives 15:00; at 23:xx, AddHours(24) gives midnight tomorrow.
            DateTime nextHour = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
            Assert.Equal(nextHour, today.NextRuntime);
        }

        [Fact]
        public void WeeklyNextRuntimes()
        {
            // Monday 1 March 2100; the first selected day is Wednesday 3 March.
            ScheduleRecurrentWeekly future = new ScheduleRecurrentWeekly(new DateTime(2100, 3, 1), null, new TimeSpan(10, 0, 0),
                null, null, null, 1, ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Friday, ScheduleDailyFrequencyType.OneTime);
            // Wednesday and Friday are combined as flags; the earlier selected day in that week
            // wins.
            Assert.Equal(new DateTime(2100, 3, 3, 10, 0, 0), future.NextRuntime);

            // Every third week from Monday 13 Dec 2100: the weeks count on into 2101.
            WeeklyProbe everyThirdWeek = new WeeklyProbe(new DateTime(2100, 12, 13), 3, ScheduleDayOfWeek.Monday);
            // Monday 13 Dec 2100 plus 21 days is Monday 3 Jan 2101, so 14 Dec resolves to that
            // date at midnight, past the year boundary.
            Assert.Equal(new DateTime(2101, 1, 3), everyThirdWeek.Nearest(new DateTime(2100, 12, 14)));

            // Every day, one step a day from 00:00:01: the step passes today's window end, so the
            // next run is the window start tomorrow.
            ScheduleRecurrentWeekly everyDay = new ScheduleRecurrentWeekly(new DateTime(2026, 1, 1), null, null,
                new TimeSpan(0, 0, 1), new TimeSpan(23, 59, 59), 1440, 1, (ScheduleDayOfWeek)127, ScheduleDailyFrequencyType.MultipleTimes);
            // A 1440-minute step is one day, so from 00:00:01 the next step lands beyond 23:59:59.
            Assert.Equal(DateTime.Today.AddDays(1).AddSeconds(1), everyDay.NextRuntime);
        }

        [Fact]
        public void MonthlyNextRuntimesOnFixedDates()
        {
            // Day 31 from April 2100, which has 30 days: 31 May.
            ScheduleRecurrentMonthly day31 = new ScheduleRecurrentMonthly(new DateTime(2100, 4, 1), null, new TimeSpan(6, 0, 0), null, null, null,
                1, ScheduleDayOfWeekEx.Day, 31, ScheduleMonthlyFrequencyType.Day, ScheduleWeekOrder.First, ScheduleDailyFrequencyType.OneTime);
            Assert.Equal(new DateTime(2100, 5, 31, 6, 0, 0), day31.NextRuntime);
            // Day 10 from 20 April 2100: not before the start, so 10 May.
            ScheduleRecurrentMonthly day10 = new ScheduleRecurrentMonthly(new DateTime(2100, 4, 20), null, new TimeSpan(6, 0, 0), null, null, null,
                1, ScheduleDayOfWeekEx.Day, 10, ScheduleMonthlyFrequencyType.Day, ScheduleWeekOrder.First, ScheduleDailyFrequencyType.OneTime);
            Assert.Equal(new DateTime(2100, 5, 10, 6, 0, 0), day10.NextRuntime);

            ScheduleRecurrentMonthly lastFriday = new ScheduleRecurrentMonthly(new DateTime(2100, 3, 1), null, new TimeSpan(12, 0, 0), null, null, null,
                1, ScheduleDayOfWeekEx.Friday, 1, ScheduleMonthlyFrequencyType.WeekOrder, ScheduleWeekOrder.Last, ScheduleDailyFrequencyType.OneTime);
            // 1 March 2100 is a Monday, so that month's Fridays are 5, 12, 19 and 26, and 26 is
            // the last.
            Assert.Equal(new DateTime(2100, 3, 26, 12, 0, 0), lastFriday.NextRuntime);
        }

        [Fact]
        public void MonthlyWeekOrderKeepsThisMonthsDay()
        {
            // First run Monday 9 Nov 2026; on Monday 14 Dec, that month's second Monday is still to come.
            MonthlyProbe secondMonday = new MonthlyProbe(new DateTime(2026, 11, 1), ScheduleDayOfWeekEx.Monday, ScheduleWeekOrder.Second);
            // December 2026's Mondays are 7 and 14, so on the 14th the second Monday is that same
            // day.
            Assert.Equal(new DateTime(2026, 12, 14), secondMonday.Nearest(new DateTime(2026, 12, 14)));
            // One day later, December's second Monday has passed; January 2027's Mondays are 4 and
            // 11, so the 11th.
            Assert.Equal(new DateTime(2027, 1, 11), secondMonday.Nearest(new DateTime(2026, 12, 15)));
        }

        [Fact]
        public void RemoveActionsRemovesEveryMatch()
        {
            ScheduleOnStartup schedule = new ScheduleOnStartup(1);
            SchedulerEngine engine = EngineWith(schedule);
            for (int id = 1; id <= 4; id++)
                engine.AddAction(1, new Marked(id));
            engine.AddAction(1, new ScheduleAction(5));

            // All four Marked actions must go, not only the first match, from both the engine's
            // list and the schedule's own list.
            engine.RemoveActions<Marked>();

            Assert.Equal(5, Assert.Single(engine.GetAllActions()).ActionID);
            Assert.Single(schedule.Actions);
        }

        [Fact]
        public void AddAndRemoveActionRaiseEngineEvents()
        {
            ScheduleOnStartup first = new ScheduleOnStartup(1);
            ScheduleOnStartup second = new ScheduleOnStartup(2);
            SchedulerEngine engine = EngineWith(first, second);
            List<string> events = new List<string>();
            engine.ActionInserted += (s, e) => events.Add("+" + e.Tag.ScheduleID);
            engine.ActionRemoved += (s, e) => events.Add("-" + e.Tag.ScheduleID);
            ScheduleAction action = new ScheduleAction(7);

            // Schedule ID 3 does not exist, so AddAction returns false and raises no event.
            Assert.False(engine.AddAction(3, action));
            Assert.True(engine.AddAction(1, action));
            Assert.Same(first, action.Schedule);
            // Adding it to another schedule moves it there.
            Assert.True(engine.AddAction(2, action));
            Assert.Same(second, action.Schedule);
            Assert.Empty(first.Actions);
            Assert.True(engine.RemoveAction(action));

            Assert.Null(action.Schedule);
            Assert.Empty(engine.GetAllActions());
            Assert.Equal(new[] { "+1", "-1", "+2", "-2" }, events);
        }

        [Fact]
        public void RunActionRunsItNow()
        {
            int[] runs = new int[1];
            ScheduleAction action = Counting(1, runs);
            // The schedule is due in 2100 and the engine is never started, so only RunAction can
            // make the action run.
            SchedulerEngine engine = EngineWith(new ScheduleRunOnce(new DateTime(2100, 1, 1)) { ScheduleID = 1 });
            engine.AddAction(1, action);
            ManualResetEvent done = new ManualResetEvent(false);
            // RunAction returns before the action finishes, so the test waits on this signal
            // before reading the count and history.
            engine.ActionCompleted += (s, e) => done.Set();

            Assert.True(engine.RunAction(action));
            Assert.True(done.WaitOne(5000));
            Assert.Equal(1, runs[0]);
            // A run started through RunAction still leaves one history entry.
            Assert.Single(action.History);
        }

        [Fact]
        public void ASecondStartWhileRunningIsRefused_AndTheRunStaysRunning()
        {
            ManualResetEvent release = new ManualResetEvent(false);
            // The body blocks until release is set, holding the action in Running; its Schedule is
            // assigned directly with no engine involved.
            ScheduleAction action = new ScheduleAction(1, () => release.WaitOne(5000)) { Enabled = true, Schedule = new ScheduleOnStartup(1) };
            action.InvokeAction();
            // InvokeAction runs asynchronously, so the test spins until the state shows Running
            // before the second attempt.
            SpinWait.SpinUntil(() => action.State == ScheduleActionState.Running, 5000);

            // This second run is refused: the state stays Running and Error carries an "already
            // running" message.
            action.DoAction();

            Assert.Equal(ScheduleActionState.Running, action.State);
            Assert.Contains("already running", action.Error.Message);
            release.Set();
            Assert.True(SpinWait.SpinUntil(() => action.State == ScheduleActionState.Idle, 5000));
            // Equals with a non-action argument returns false.
            Assert.False(action.Equals("not an action"));
        }

        [Fact]
        public void UpdateSchedulesKeepsEqualAndReplacesTheRest()
        {
            DateTime launch = new DateTime(2100, 1, 1);
            ScheduleRunOnce kept = new ScheduleRunOnce(launch) { ScheduleID = 1 };
            ScheduleRunOnce changed = new ScheduleRunOnce(launch) { ScheduleID = 2 };
            SchedulerEngine engine = EngineWith(kept, changed, new ScheduleOnStartup(3));
            ScheduleRunOnce changedNew = new ScheduleRunOnce(launch.AddDays(1)) { ScheduleID = 2 };
            ScheduleOnStartup added = new ScheduleOnStartup(4);

            // Schedule 1 equals the existing one and keeps its instance; schedule 2 has a new date
            // and is replaced; schedule 3 is absent and is dropped; schedule 4 is added.
            engine.UpdateSchedules(new ArrayListSlim<ScheduleBase>(new ScheduleBase[] { new ScheduleRunOnce(launch) { ScheduleID = 1 }, changedNew, added }));

            Assert.Equal(new ScheduleBase[] { kept, changedNew, added }, engine.Schedules);
            Assert.Same(kept, engine.Schedules[0]);
            // The replaced schedule is detached from the engine, while the added one is attached.
            Assert.Null(changed.Engine);
            Assert.Same(engine, added.Engine);
        }

        [Fact]
        public void UpdateActionsMovesAddsAndRemoves()
        {
            ScheduleOnStartup first = new ScheduleOnStartup(1);
            ScheduleOnStartup second = new ScheduleOnStartup(2);
            SchedulerEngine engine = EngineWith(first, second);
            ScheduleAction stays = new ScheduleAction(1), moves = new ScheduleAction(2), dropped = new ScheduleAction(3);
            engine.AddAction(1, stays);
            engine.AddAction(1, moves);
            engine.AddAction(1, dropped);
            ScheduleAction moved = new ScheduleAction(2) { ScheduleID = 2 }, added = new ScheduleAction(4) { ScheduleID = 1 };

            // Action 1 matches and keeps its instance; action 2 now names schedule 2, so the
            // incoming object goes there; action 3 is absent and is removed; action 4 joins
            // schedule 1.
            engine.UpdateActions<ScheduleAction>(new ArrayListSlim<IScheduleAction>(new IScheduleAction[] { new ScheduleAction(1) { ScheduleID = 1 }, moved, added }));

            // Schedule 1 ends with the kept instance followed by the added one.
            Assert.Equal(new IScheduleAction[] { stays, added }, first.Actions);
            Assert.Same(second, moved.Schedule);
            Assert.Null(dropped.Schedule);
        }
    }
}
