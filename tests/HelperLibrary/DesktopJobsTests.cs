/*
 * Runs HelperLibrary jobs that need a desktop: FilePolicy's backup, restore and save prompts,
 * MouseAndKbdHook's idle and active reports and its Tick check, and PowerSettingNotification's
 * reading of power broadcast messages. Answer clicks through a modal message box by polling for it
 * from a WinForms timer while the job blocks on the box.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using HelperLibrary;
using Xunit;

namespace Tests.HelperLibrary
{
    /// <summary>
    /// DisableParallelization makes this collection run alone, not beside any other collection.
    /// </summary>
    [CollectionDefinition("HelperLibrary desktop", DisableParallelization = true)]
    public class HelperLibraryDesktop
    {
    }

    /// <summary>
    /// Jobs that show message boxes, move the pointer or take window messages. They run alone,
    /// under Xvfb.
    /// </summary>
    [Collection("HelperLibrary desktop")]
    public class DesktopJobsTests
    {
        /// <summary>
        /// Runs action and gives answer to the message box it shows; returns the box's caption.
        /// </summary>
        static string Answer(DialogResult answer, Action action)
        {
            string caption = null;
            // This is a WinForms timer, so Tick runs on this thread. While action blocks inside a
            // modal box, the box's own message loop delivers the ticks.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        // The first modal form found is answered and the timer stops, so one box
                        // is answered per call. Setting DialogResult closes the box and lets
                        // action return. If no box shows, caption stays null.
                        if (form.Modal)
                        {
                            timer.Stop();
                            caption = form.Text;
                            form.DialogResult = answer;
                            break;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return caption;
        }

        [Fact]
        public void FilePolicy_BacksUpChanges_OffersRestore_AndDropsTheBackupOnExit()
        {
            string dir = Path.Combine(Path.GetTempPath(), "policy-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string document = Path.Combine(dir, "plan.txt"), backup = Path.Combine(dir, "plan.bak");
            string data = null;
            // Each call builds a new FilePolicy that shares the backup path and the captured data,
            // acting as a fresh start. Save writes data to FileName, and Open reads it back.
            Func<FilePolicy> start = () =>
            {
                var policy = new FilePolicy { BackupFileName = backup };
                policy.Save += () => { File.WriteAllText(policy.FileName, data); return true; };
                policy.Open += () => { data = File.ReadAllText(policy.FileName); return true; };
                policy.New += () => { data = ""; return true; };
                return policy;
            };
            try
            {
                var crashed = start();
                crashed.FileName = document;
                data = "edited";
                // Marking the document changed is expected to write the backup at once, while the
                // document file is not yet written.
                crashed.Changed = true;
                Assert.Equal("edited", File.ReadAllText(backup));
                Assert.False(File.Exists(document));

                data = null;
                var session = start();
                Assert.Equal("Restore", Answer(DialogResult.Yes, session.OnLunch));
                // After restore the text is back and marked changed, but FileName is null, so the
                // restored text has no file yet.
                Assert.Equal(("edited", true, true, null), (data, session.IsRestored, session.Changed, session.FileName));

                session.FileName = document;
                session.OnSave();
                Assert.Equal("edited", File.ReadAllText(document));
                Assert.False(session.Changed);

                data = "more";
                session.Changed = true;
                // With unsaved changes, OnNew asks under the caption Save. Answering Yes writes
                // "more" to the document before New empties data.
                Assert.Equal("Save", Answer(DialogResult.Yes, session.OnNew));
                Assert.Equal(("more", ""), (File.ReadAllText(document), data));

                session.Changed = true;
                bool cancel = false;
                // Cancel at the exit prompt must set cancel and keep the backup. No must let the
                // exit go on and delete it.
                Answer(DialogResult.Cancel, () => session.OnExit(ref cancel));
                Assert.True(cancel);
                Assert.True(File.Exists(backup));
                cancel = false;
                Answer(DialogResult.No, () => session.OnExit(ref cancel));
                Assert.False(cancel);
                Assert.False(File.Exists(backup));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MouseAndKbdHook_TurnsIdle_ThenActiveWhenThePointerMoves()
        {
            var modes = new BlockingCollection<ActivityMode>();
            Exception error = null;
            // With an IdleTime of 1000 and no input, Idle should be reported first. The 10-second
            // waits leave room for a slow display.
            var hook = new MouseAndKbdHook(CaptureMode.MouseMoveLite, false, "activity") { IdleTime = 1000 };
            hook.ActivityChanged += (s, e) => modes.Add(e.Tag);
            hook.Error += (s, e) => error = e.Tag;
            try
            {
                hook.Start();
                Assert.Equal(State.Started, hook.State);
                Assert.True(modes.TryTake(out ActivityMode mode, 10000));
                Assert.Equal(ActivityMode.Idle, mode);

                Point p = Cursor.Position;
                // The pointer moves 20 pixels, left when X is above 100 and right otherwise, so it
                // stays on screen.
                Cursor.Position = new Point(p.X > 100 ? p.X - 20 : p.X + 20, p.Y);
                Assert.True(modes.TryTake(out mode, 10000));
                Assert.Equal(ActivityMode.Active, mode);
                Assert.Null(error);
            }
            finally
            {
                hook.Dispose();
            }
            Assert.Equal(State.Stopped, hook.State);
        }

        [Fact]
        public void MouseAndKbdHook_RejectedTick_KeepsTheOldTick()
        {
            using (var hook = new MouseAndKbdHook(CaptureMode.None, false, "tick"))
            {
                Assert.Throws<PException>(() => hook.Tick = 0);
                // The 1000 read back is the value before the rejected set, so a refused Tick must
                // leave the old one in place.
                Assert.Equal(1000, hook.Tick);
            }
        }

        class PowerWindow : PowerSettingNotification
        {
            public void Receive(int wParam, IntPtr lParam)
            {
                // Builds a WM_POWERBROADCAST message for no window and passes it to the protected
                // WndProc.
                Message m = Message.Create(IntPtr.Zero, WM_POWERBROADCAST, new IntPtr(wParam), lParam);
                WndProc(ref m);
            }
        }

        [Fact]
        public void PowerSettingNotification_ReadsTheSettingPayload_AndApmEvents()
        {
            var window = new PowerWindow();
            var battery = new ConcurrentQueue<bool>();
            var schema = new ConcurrentQueue<PowerSchema>();
            var mode = new ConcurrentQueue<AdvPowerModes>();
            window.OnBattryChanged += (s, e) => battery.Enqueue(e.Tag);
            window.PowerSchemaChanged += (s, e) => schema.Enqueue(e.Tag);
            window.PowerModeChanged += (s, e) => mode.Enqueue(e.Tag);
            IntPtr setting = Marshal.AllocHGlobal(64);
            try
            {
                // AllocHGlobal leaves memory uninitialized, so the buffer is zeroed first.
                Marshal.Copy(new byte[64], 0, setting, 64);
                Marshal.StructureToPtr(PowerSettingNotification.GUID_ACDC_POWER_SOURCE, setting, false);
                // The buffer is laid out as a POWERBROADCAST_SETTING: the setting GUID at offset
                // 0, the data length at 16 and the data from 20. Here 4 bytes of data hold 1,
                // expected to give one battery event of true.
                Marshal.WriteInt32(setting, 16, 4);
                Marshal.WriteInt32(setting, 20, 1);
                window.Receive(0x8013, setting);

                Marshal.StructureToPtr(PowerSettingNotification.GUID_POWERSCHEME_PERSONALITY, setting, false);
                Marshal.WriteInt32(setting, 16, 16);
                // The second payload is 16 bytes of data holding a GUID, expected to give
                // PowerSchema.Savings.
                Marshal.StructureToPtr(PowerSettingNotification.GUID_MAX_POWER_SAVINGS, setting + 20, false);
                window.Receive(0x8013, setting);

                // wParam 4 with no payload is expected to raise PowerModeChanged with Suspend.
                window.Receive(4, IntPtr.Zero);
            }
            finally
            {
                Marshal.FreeHGlobal(setting);
            }
            // Each queue must hold exactly one item, so no message may raise another message's
            // event.
            Assert.Equal(new[] { true }, battery.ToArray());
            Assert.Equal(new[] { PowerSchema.Savings }, schema.ToArray());
            Assert.Equal(new[] { AdvPowerModes.Suspend }, mode.ToArray());
        }
    }
}
