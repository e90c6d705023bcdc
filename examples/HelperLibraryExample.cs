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
            var list = new HelperLibrary.ArrayListSlim<int>();
            foreach (int v in new[] { 5, 1, 3, 3, 9 })
                list.BinaryAdd(v);
            Console.WriteLine("ArrayListSlim: sorted {0}; 3 at {1}; Dequeue {2}, Pop {3}", string.Join(",", list), string.Join(",", list.BinarySearchAll(3)), list.Dequeue(), list.Pop());
            var compare = new HelperLibrary.Compare2Lists<int>();
            compare.Analyze((System.Collections.Generic.ICollection<int>)new[] { 1, 2, 3 }, new[] { 2, 3, 4 });
            Console.WriteLine("Compare2Lists: only in A {0}, in both {1}, only in B {2}", string.Join(",", compare.NewListA), string.Join(",", compare.MatchedListA), string.Join(",", compare.NewListB));

            var table = new System.Data.DataTable();
            table.Columns.Add("UserName");
            table.Columns.Add("Domain");
            table.Rows.Add("zoe", "sales");
            table.Rows.Add("adam", "it");
            var users = HelperLibrary.DataTableEx.ToSortedList<string, System.Net.NetworkCredential>(table, "UserName", true);
            Console.WriteLine("DataTableEx.ToSortedList: {0}", string.Join(", ", System.Linq.Enumerable.Select(users.Values, u => u.UserName + "@" + u.Domain)));

            string logFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "helperlibrary-example.log");
            var log = new HelperLibrary.TextLogWriterTraceListener(logFile) { MaxFileSize = 120, PiecesCount = 3, IsAttachedToTraceListeners = true };
            for (int i = 1; i <= 12; i++)
                System.Diagnostics.Trace.WriteLine("trace line " + i);
            log.IsAttachedToTraceListeners = false;
            string[] logged = log.GetTextLog().ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("TextLogWriterTraceListener: kept {0} lines in {1} pieces, from '{2}' to '{3}'", logged.Length,
                System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "helperlibrary-example*.log").Length, logged[0].Trim(), logged[logged.Length - 1].Trim());
            log.DeleteLogFiles();

            var report = new HelperLibrary.ReportError(HelperLibrary.ReportErrorMode.EnvironmentInfo) { From = "app@example.com", To = "support@example.com", Subject = "Report", Error = "Example error" };
            Console.WriteLine("ReportError body: {0} lines, starting '{1}'", report.Body.Split('\n').Length, report.Body.Split('\n')[0].Trim());
            string smtp = Environment.GetEnvironmentVariable("HELPERLIBRARY_SMTP");
            if (!string.IsNullOrEmpty(smtp))
            {
                report.SmtpClient.Host = smtp.Split(':')[0];
                report.SmtpClient.Port = int.Parse(smtp.Split(':')[1]);
                report.SendEmail();
                Console.WriteLine("ReportError: sent to {0}", smtp);
            }
            string ftp = Environment.GetEnvironmentVariable("HELPERLIBRARY_FTP");
            if (!string.IsNullOrEmpty(ftp))
            {
                string server = ftp.Substring(0, ftp.IndexOf('/')), file = ftp.Substring(ftp.IndexOf('/') + 1);
                var worker = new HelperLibrary.FtpDownloadWorker(server, "anonymous", "guest@example.com", System.IO.Path.GetTempPath(), file);
                var progress = new System.Collections.Concurrent.ConcurrentQueue<int>();
                worker.ProgressChanged += (s, e) => progress.Enqueue(e.ProgressPercentage);
                worker.RunWorkerCompleted += (s, e) => Console.WriteLine("FtpDownloadWorker: {0} of {1} bytes, {2}", worker.CurrentLength, worker.ContentLength, e.Error == null ? "done" : e.Error.Message);
                worker.RunWorkerAsync();
                while (worker.IsBusy)
                    System.Threading.Thread.Sleep(50);
                System.Threading.Thread.Sleep(200);
                Console.WriteLine("FtpDownloadWorker: progress reached {0}%", System.Linq.Enumerable.Max(progress));
            }

            var encryption = new HelperLibrary.Encryption(System.Text.Encoding.ASCII.GetBytes("example-key-of-24-bytes!"), System.Text.Encoding.ASCII.GetBytes("8bytesIV"));
            string hex = encryption.EncryptStr("top secret");
            Console.WriteLine("Encryption: {0}... -> {1}", hex.Substring(0, 16), encryption.DecryptStr(hex));

            int ticks = 0;
            var timer = new HelperLibrary.ThreadTimer(System.Threading.ApartmentState.MTA, true, "example", 100, () => ticks++);
            timer.Start();
            System.Threading.Thread.Sleep(450);
            timer.Dispose();
            Console.WriteLine("ThreadTimer: {0} callbacks in 450 ms at 100 ms", ticks);

            var hook = new HelperLibrary.MouseAndKbdHook(HelperLibrary.CaptureMode.MouseMoveLite, false, "example") { IdleTime = 1000 };
            var idle = new System.Threading.ManualResetEventSlim();
            hook.ActivityChanged += (s, e) => { if (e.Tag == HelperLibrary.ActivityMode.Idle) idle.Set(); };
            hook.Start();
            Console.WriteLine("MouseAndKbdHook: {0} after 1 s without input", idle.Wait(5000) ? "Idle" : "still Active");
            hook.Dispose();

            Console.WriteLine("AdvString: 'HelloWorld' like 'H*World' {0}, 'ab' like 'ab*c' {1}; EnumEx: {2}; TypeConverter: TimeSpan '{3}' reads back {4}",
                HelperLibrary.AdvString.CompareStringLike("HelloWorld", "H*World"), HelperLibrary.AdvString.CompareStringLike("ab", "ab*c"),
                HelperLibrary.EnumEx.GetText("PowerStatusChange"), HelperLibrary.TypeConverter<TimeSpan>.Serialize(TimeSpan.FromMinutes(90)),
                HelperLibrary.TypeConverter<TimeSpan>.Deserialize(HelperLibrary.TypeConverter<TimeSpan>.Serialize(TimeSpan.FromMinutes(90))));
            Console.WriteLine("ExceptionEx: {0}", HelperLibrary.ExceptionEx.ToStringRecursive(new HelperLibrary.ProgramException("save failed", new TimeoutException("disk busy"))).Split('\n')[0].Trim()
                + " / inner: " + HelperLibrary.ExceptionEx.GetLastInnerException(new HelperLibrary.ProgramException("save failed", new TimeoutException("disk busy"))).Message);
            try
            {
                Console.WriteLine("ProcessPrivilege: {0}", HelperLibrary.ProcessPrivilege.GetProcessElevationType(System.Diagnostics.Process.GetCurrentProcess().Handle));
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProcessPrivilege: Windows only ({0})", ex.GetType().Name);
            }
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
