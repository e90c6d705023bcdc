/*
 * Runs three demonstrations in a fixed order: Utilities prints one line for each helper, Scheduler
 * blocks for seven seconds while the engine fires, and Controls ends in Application.Run, which
 * blocks until the form closes. The SMTP and FTP steps run only when their environment variables
 * are set. The first program argument lets the form close itself after that many seconds, and the
 * second names a PNG file for a screen shot.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using HelperLibrary;
using HelperLibrary.AdvControls;
using HelperLibrary.ExtendableHTMLGrid;
using HelperLibrary.GroupGridView;
using HelperLibrary.Keyboard;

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
            // Five values, including a duplicate 3, are added one by one through BinaryAdd.
            var list = new HelperLibrary.ArrayListSlim<int>();
            foreach (int v in new[] { 5, 1, 3, 3, 9 })
                list.BinaryAdd(v);
            // Arguments are evaluated left to right, so the joined list and the positions of 3 are
            // taken before Dequeue and Pop remove items.
            Console.WriteLine("ArrayListSlim: sorted {0}; 3 at {1}; Dequeue {2}, Pop {3}", string.Join(",", list), string.Join(",", list.BinarySearchAll(3)), list.Dequeue(), list.Pop());
            var compare = new HelperLibrary.Compare2Lists<int>();
            // The cast changes only the static type of the first array, which decides which
            // Analyze overload is bound. With {1,2,3} against {2,3,4}, the sets printed are read
            // from NewListA, MatchedListA and NewListB.
            compare.Analyze((System.Collections.Generic.ICollection<int>)new[] { 1, 2, 3 }, new[] { 2, 3, 4 });
            Console.WriteLine("Compare2Lists: only in A {0}, in both {1}, only in B {2}", string.Join(",", compare.NewListA), string.Join(",", compare.MatchedListA), string.Join(",", compare.NewListB));

            var table = new System.Data.DataTable();
            table.Columns.Add("UserName");
            table.Columns.Add("Domain");
            table.Rows.Add("zoe", "sales");
            table.Rows.Add("adam", "it");
            // The column names match the UserName and Domain properties of NetworkCredential,
            // which the line below reads back from each value.
            var users = HelperLibrary.DataTableEx.ToSortedList<string, System.Net.NetworkCredential>(table, "UserName", true);
            Console.WriteLine("DataTableEx.ToSortedList: {0}", string.Join(", ", System.Linq.Enumerable.Select(users.Values, u => u.UserName + "@" + u.Domain)));

            string logFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "helperlibrary-example.log");
            // A tiny MaxFileSize of 120 and a PiecesCount of 3 with twelve trace lines make the
            // limits visible. The printed line count and the number of files matching the name
            // pattern show how much was kept.
            var log = new HelperLibrary.TextLogWriterTraceListener(logFile) { MaxFileSize = 120, PiecesCount = 3, IsAttachedToTraceListeners = true };
            for (int i = 1; i <= 12; i++)
                System.Diagnostics.Trace.WriteLine("trace line " + i);
            // The listener is detached before its files are read and deleted, so later Trace
            // output does not reach it.
            log.IsAttachedToTraceListeners = false;
            // Splitting on '\n' with RemoveEmptyEntries drops blank entries, and Trim below
            // removes any '\r' left on each line.
            string[] logged = log.GetTextLog().ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("TextLogWriterTraceListener: kept {0} lines in {1} pieces, from '{2}' to '{3}'", logged.Length,
                System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "helperlibrary-example*.log").Length, logged[0].Trim(), logged[logged.Length - 1].Trim());
            log.DeleteLogFiles();

            var report = new HelperLibrary.ReportError(HelperLibrary.ReportErrorMode.EnvironmentInfo) { From = "app@example.com", To = "support@example.com", Subject = "Report", Error = "Example error" };
            Console.WriteLine("ReportError body: {0} lines, starting '{1}'", report.Body.Split('\n').Length, report.Body.Split('\n')[0].Trim());
            // HELPERLIBRARY_SMTP is read as host:port, for example "localhost:25" gives host
            // "localhost" and port 25. A value without a colon makes the index [1] throw.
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
                // HELPERLIBRARY_FTP is split at its first slash, for example "srv/dir/a.bin" gives
                // server "srv" and file "dir/a.bin". A value without a slash makes Substring
                // throw, since IndexOf returns -1.
                string server = ftp.Substring(0, ftp.IndexOf('/')), file = ftp.Substring(ftp.IndexOf('/') + 1);
                var worker = new HelperLibrary.FtpDownloadWorker(server, "anonymous", "guest@example.com", System.IO.Path.GetTempPath(), file);
                // A concurrent queue collects progress, since the worker's events may be raised on
                // other threads in a console process.
                var progress = new System.Collections.Concurrent.ConcurrentQueue<int>();
                worker.ProgressChanged += (s, e) => progress.Enqueue(e.ProgressPercentage);
                worker.RunWorkerCompleted += (s, e) => Console.WriteLine("FtpDownloadWorker: {0} of {1} bytes, {2}", worker.CurrentLength, worker.ContentLength, e.Error == null ? "done" : e.Error.Message);
                worker.RunWorkerAsync();
                // The main thread polls IsBusy every 50 ms, then waits 200 ms more so that late
                // progress and completion handlers can still print. Max throws on an empty queue
                // if no progress was ever reported.
                while (worker.IsBusy)
                    System.Threading.Thread.Sleep(50);
                System.Threading.Thread.Sleep(200);
                Console.WriteLine("FtpDownloadWorker: progress reached {0}%", System.Linq.Enumerable.Max(progress));
            }

            // The key is 24 bytes and the IV 8 bytes, as ASCII, one byte per character.
            var encryption = new HelperLibrary.Encryption(System.Text.Encoding.ASCII.GetBytes("example-key-of-24-bytes!"), System.Text.Encoding.ASCII.GetBytes("8bytesIV"));
            string hex = encryption.EncryptStr("top secret");
            // Only the first 16 characters of the hex text are printed, next to the decrypted
            // text, to show the round trip.
            Console.WriteLine("Encryption: {0}... -> {1}", hex.Substring(0, 16), encryption.DecryptStr(hex));

            int ticks = 0;
            // At a 100 ms interval, 450 ms allows about four callbacks. The count is read after
            // Dispose, once the timer thread no longer increments it.
            var timer = new HelperLibrary.ThreadTimer(System.Threading.ApartmentState.MTA, true, "example", 100, () => ticks++);
            timer.Start();
            System.Threading.Thread.Sleep(450);
            timer.Dispose();
            Console.WriteLine("ThreadTimer: {0} callbacks in 450 ms at 100 ms", ticks);

            // With IdleTime at 1000 ms, the hook should report Idle after one second without
            // input. The wait gives up after 5000 ms and then prints "still Active".
            var hook = new HelperLibrary.MouseAndKbdHook(HelperLibrary.CaptureMode.MouseMoveLite, false, "example") { IdleTime = 1000 };
            var idle = new System.Threading.ManualResetEventSlim();
            hook.ActivityChanged += (s, e) => { if (e.Tag == HelperLibrary.ActivityMode.Idle) idle.Set(); };
            hook.Start();
            Console.WriteLine("MouseAndKbdHook: {0} after 1 s without input", idle.Wait(5000) ? "Idle" : "still Active");
            hook.Dispose();

            // Serialize turns 90 minutes into text, and Deserialize of that same text is printed
            // next to it to show the round trip.
            Console.WriteLine("AdvString: 'HelloWorld' like 'H*World' {0}, 'ab' like 'ab*c' {1}; EnumEx: {2}; TypeConverter: TimeSpan '{3}' reads back {4}",
                HelperLibrary.AdvString.CompareStringLike("HelloWorld", "H*World"), HelperLibrary.AdvString.CompareStringLike("ab", "ab*c"),
                HelperLibrary.EnumEx.GetText("PowerStatusChange"), HelperLibrary.TypeConverter<TimeSpan>.Serialize(TimeSpan.FromMinutes(90)),
                HelperLibrary.TypeConverter<TimeSpan>.Deserialize(HelperLibrary.TypeConverter<TimeSpan>.Serialize(TimeSpan.FromMinutes(90))));
            // The same outer and inner exception pair is built twice, once for the first line of
            // the recursive text and once for the message returned by GetLastInnerException.
            Console.WriteLine("ExceptionEx: {0}", HelperLibrary.ExceptionEx.ToStringRecursive(new HelperLibrary.ProgramException("save failed", new TimeoutException("disk busy"))).Split('\n')[0].Trim()
                + " / inner: " + HelperLibrary.ExceptionEx.GetLastInnerException(new HelperLibrary.ProgramException("save failed", new TimeoutException("disk busy"))).Message);
            try
            {
                // Any exception here, such as on a platform without the needed API, is reported by
                // type name instead of ending the example.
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
            // Launch is today's date plus the current time cut to whole seconds, plus 3 s. For
            // example, 10:15:42.600 gives 10:15:45.000, so the run-once schedule is due 2.4 s
            // ahead and the daily one at 10:15:47.
            DateTime launch = now.Date.AddSeconds(Math.Floor(now.TimeOfDay.TotalSeconds) + 3);
            var engine = new HelperLibrary.ScheduleEngine.SchedulerEngine();
            // BinaryAdd keeps the engine's list ordered by ScheduleID, which ScheduleBase compares
            // on, and AddAction below finds each schedule by that ID.
            engine.Schedules.BinaryAdd(new HelperLibrary.ScheduleEngine.ScheduleRunOnce(launch) { ScheduleID = 1 });
            // The daily schedule starts today, with no end date and one run a day at launch plus 2
            // s.
            engine.Schedules.BinaryAdd(new HelperLibrary.ScheduleEngine.ScheduleRecurrentDaily(launch.Date, null, launch.AddSeconds(2).TimeOfDay,
                null, null, null, 1, HelperLibrary.ScheduleEngine.ScheduleDailyFrequencyType.OneTime) { ScheduleID = 2 });
            engine.AddAction(1, new HelperLibrary.ScheduleEngine.ScheduleAction(1) { ActionName = "run-once action", Enabled = true });
            engine.AddAction(2, new HelperLibrary.ScheduleEngine.ScheduleAction(2) { ActionName = "daily action", Enabled = true });
            // The handler is attached before Start, so neither action can fire unseen.
            engine.ActionLaunched += (s, e) => Console.WriteLine("{0:HH:mm:ss.fff} {1} fired", DateTime.Now, e.Tag.ActionName);

            foreach (var schedule in engine.Schedules)
                Console.WriteLine("schedule {0}: {1} Next run {2:HH:mm:ss}.", schedule.ScheduleID, schedule.Summary, schedule.NextRuntime);
            Console.WriteLine("{0:HH:mm:ss.fff} engine started", DateTime.Now);
            // Seven seconds cover both runs, at most 3 s and 5 s away. ScheduleBase reports each
            // next runtime as due only once, so each action should be printed once.
            engine.Start();
            System.Threading.Thread.Sleep(7000);
            engine.Stop(false);
            // LastRuntimeStamp comes from the last History entry and is null for a schedule that
            // never ran, which the format prints as empty.
            foreach (var schedule in engine.Schedules)
                Console.WriteLine("schedule {0}: last run {1:HH:mm:ss.fff}, next run {2:yyyy-MM-dd HH:mm:ss}", schedule.ScheduleID, schedule.LastRuntimeStamp, schedule.NextRuntime);
        }

        static void Controls(string[] args)
        {
            // Optional arguments: seconds until the form closes by itself, and a PNG file that gets a
            // screen shot of the form just before.
            int seconds = args.Length > 0 ? int.Parse(args[0]) : 0;
            string shot = args.Length > 1 ? args[1] : null;

            // Every state row carries a name, an Id and two six-digit hex strings in the Back and
            // Fore columns. The combo box, the grid's State column and the HTML grid all read this
            // same table.
            var states = new DataTable("States");
            states.Columns.Add("Name");
            states.Columns.Add("Id");
            states.Columns.Add("Back");
            states.Columns.Add("Fore");
            states.Rows.Add("Open", "1", "C6EFCE", "006100");
            states.Rows.Add("Waiting", "2", "FFEB9C", "9C5700");
            states.Rows.Add("Closed", "3", "FFC7CE", "9C0006");

            // The Team_ and Name_ columns sit beside the Team and Name values they are named
            // after, and rows of the same Team are adjacent. An empty Name_Color, as for Ann and
            // Cid, gives the grouped grid a blank value to handle.
            var people = new DataTable("People");
            people.Columns.Add("Team");
            people.Columns.Add("Team_Color");
            people.Columns.Add("Team_ForeColor");
            people.Columns.Add("Name");
            people.Columns.Add("Name_Color");
            people.Rows.Add("Desk", "6495ED", "FFFFFF", "Ann", "");
            people.Rows.Add("Desk", "6495ED", "FFFFFF", "Bob", "FFEB9C");
            people.Rows.Add("Floor", "3CB371", "000000", "Cid", "");
            people.Rows.Add("Floor", "3CB371", "000000", "Dee", "FFC7CE");

            var form = new Form { Text = "HelperLibrary controls", ClientSize = new Size(1000, 560), Font = new Font("Tahoma", 8) };

            var status = new AdvComboBox { Location = new Point(8, 8), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            status.Fill(states, "Name", "Id", "Back", "Fore");
            // "2" is the Id of the Waiting row.
            status.SelectedItemTag = "2";
            var days = new AdvComboBox { Location = new Point(166, 8), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            days.FillWithEnum<DayOfWeek>();
            var amount = new AdvTextBox { Location = new Point(324, 8), Width = 100, Numeric = true, AutoCorrectNumber = true, Text = "12.5" };
            var search = new AdvTextBox { Location = new Point(432, 8), Width = 150, RememberHistory = true };
            var error = new Label { Location = new Point(324, 32), AutoSize = true, ForeColor = Color.Red };
            // Errors from the numeric text box and from the grid are shown in the same red label.
            amount.ErrorProviderMessage += (s, e) => error.Text = e.Message;

            var tabs = new AdvTabControl { Location = new Point(8, 56), Size = new Size(574, 220) };
            // ColumnIDCaption names the "Id" column added below, and the two row colors added next
            // are given in that order.
            var grid = new AdvDataGridView { Dock = DockStyle.Fill, ColumnIDCaption = "Id", AllowUserToAddRows = false };
            grid.RowsColorsCollection.Add(Color.White);
            grid.RowsColorsCollection.Add(Color.FromArgb(235, 241, 250));
            grid.Columns.Add("Id", "Id");
            grid.Columns.Add("Name", "Name");
            var state = new AdvDataGridViewComboBoxColumn { Name = "State", HeaderText = "State", Width = 120 };
            ((AdvDataGridViewComboBoxCell)state.CellTemplate).Fill(states, "Name", "Id", "Back", "Fore");
            grid.Columns.Add(state);
            for (int i = 0; i < 6; i++)
            {
                // Row i gets Id i + 1 and the i-th name. Its State index cycles 0, 1, 2, so the
                // fourth row (i = 3) shows index 0 again.
                int row = grid.Rows.Add(i + 1, new[] { "Eve", "Ann", "Dan", "Bob", "Fay", "Cid" }[i]);
                ((AdvDataGridViewComboBoxCell)grid.Rows[row].Cells["State"]).SelectedIndex = i % 3;
            }
            // Mono's column style carries no font of its own, and printing measures with it.
            foreach (DataGridViewColumn column in grid.Columns)
                column.DefaultCellStyle.Font = form.Font;
            grid.Error += (s, e) => error.Text = e.Tag.Message;
            var export = new Button { Text = "Export", Location = new Point(350, 284), AutoSize = true };
            export.Click += (s, e) => grid.ExportToCSVAndShowSaveFileDialog("Export", "states.csv");
            var preview = new Button { Text = "Preview", Location = new Point(350, 316), AutoSize = true };
            preview.Click += (s, e) => grid.Print(true, PrintPageOrientation.Auto, "States", true, true, true, false);
            var groups = new GroupGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            groups.BindData(people, "Team");
            var gridPage = new TabPage("Grid");
            var groupsPage = new TabPage("Groups");
            // The third page is disabled and holds no controls.
            var lockedPage = new TabPage("Locked") { Enabled = false };
            gridPage.Controls.Add(grid);
            groupsPage.Controls.Add(groups);
            tabs.TabPages.AddRange(new[] { gridPage, groupsPage, lockedPage });

            var picker = new AdvDateTimePicker { Location = new Point(8, 284), Format = AdvDateTimePicker.DateTimePickerFormat.ShortDateTime };
            // The range is set before Value, and the value set next lies inside it.
            picker.MinDate = new DateTime(2020, 1, 1);
            picker.MaxDate = new DateTime(2030, 12, 31);
            picker.Value = new DateTime(2024, 5, 17, 9, 30, 0);

            var buttons = new AdvFlowLayoutPanel { Location = new Point(600, 8), Size = new Size(392, 32) };
            var views = new ViewMap { Location = new Point(600, 48), Size = new Size(392, 504) };
            var keyboard = new KeyboardControl { KeyboardType = KeyboardControl.KeyboardTypes.QwertyBasicKeyPad };
            keyboard.KeyboardKeyClick += (s, e) => HelperMethods.SendKeyStrokes(keyboard, e.KeyboardKey);

            var flow = new FlowLayoutPanel();
            var images = new CompoundImageList();
            var icon = new Bitmap(64, 64);
            var badge = new Bitmap(24, 24);
            // Mono gives a new bitmap a resolution of 0, which Resize and DrawReflection copy.
            icon.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(icon))
                ExtendedGraphics.FillRoundRectangle(g, Brushes.SteelBlue, 4, 4, 56, 56, 12);
            using (Graphics g = Graphics.FromImage(badge))
                g.FillEllipse(Brushes.OrangeRed, 0, 0, 23, 23);
            // The list stores items under their names. "grey" and "flipped" are derived from the
            // badged result, while Rotate, Resize and DrawReflection are static calls whose
            // results are shown but not stored.
            Bitmap badged = images.GetOrAddItem("badged", icon, badge);
            foreach (Bitmap image in new[] { badged, images.GetOrAddItem("grey", badged, true),
                images.GetOrAddItem("flipped", badged, FlipMode.Horizontal), CompoundImageItem.Rotate(badged, 90),
                CompoundImageItem.Resize(badged, 50), CompoundImageItem.DrawReflection(badged, Color.White, 96) })
                flow.Controls.Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize });
            var html = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
            var content = new List<IExtendableHTMLContent>();
            foreach (DataRow r in states.Rows)
            {
                // Id is stored as text in the table, so it is converted to an int. Only Name and
                // Back go into each item's contents, matching the two placeholders of the template
                // below.
                var c = new CommonHTMLContent { Id = Convert.ToInt32(r["Id"]) };
                c.Contents["Name"] = (string)r["Name"];
                c.Contents["Back"] = (string)r["Back"];
                content.Add(c);
            }
            var adapter = new CommonHTMLAdapter("<b>{$Name}</b> <i>#{$Back}</i>");
            adapter.ClientSideFields.Add("Name");
            // Putting a line break between each pair of adjacent tags spreads the generated markup
            // over separate lines of the multiline text box.
            html.Text = new ExtendableHTMLGrid { GridAdapter = adapter }.BindGridData(content).Replace("><", ">\r\n<");

            views.AddView("Keys", keyboard);
            views.AddView("Images", flow);
            views.AddView("HTML", html);
            // Each loop pass has its own key variable, so each button's click selects its own
            // view.
            foreach (string key in new[] { "Keys", "Images", "HTML" })
            {
                var b = new Button { Text = key, AutoSize = true };
                b.Click += (s, e) => views.SelectView(key);
                buttons.Controls.Add(b);
            }
            var dataSet = new Button { Text = "Data set", AutoSize = true };
            // Copies are added because a DataTable can belong to only one DataSet. Adding the live
            // tables would make a second click throw.
            dataSet.Click += (s, e) => DataSetForm.Show(new DataSet { Tables = { states.Copy(), people.Copy() } });
            buttons.Controls.Add(dataSet);
            views.SelectView("Keys");

            form.Controls.AddRange(new Control[] { status, days, amount, search, error, tabs, picker, export, preview, buttons, views });
            ControlEx.StaticAdjustAmpersandToControlText(form);
            if (seconds > 0)
            {
                // The first tick comes after the given seconds and takes the screen shot. Nulling
                // shot makes later ticks skip it, and the interval drops to 100 ms for the closing
                // ticks.
                var timer = new Timer { Interval = seconds * 1000 };
                timer.Tick += (s, e) =>
                {
                    // The client area is converted to screen coordinates, because CopyFromScreen
                    // reads from the screen.
                    Rectangle area = form.RectangleToScreen(form.ClientRectangle);
                    if (shot != null)
                        using (var bmp = new Bitmap(area.Width, area.Height))
                        {
                            using (Graphics g = Graphics.FromImage(bmp))
                                g.CopyFromScreen(area.Location, Point.Empty, area.Size);
                            bmp.Save(shot, ImageFormat.Png);
                            shot = null;
                        }
                    // Dialogs opened from the form close first, one a tick, the form last.
                    timer.Interval = 100;
                    // Closing the main form, last of all, ends the Application.Run below.
                    Application.OpenForms[Application.OpenForms.Count - 1].Close();
                };
                timer.Start();
            }
            Application.Run(form);
        }
    }
}
