/*
 * Watches for user input and reports when the user goes idle or becomes active again. A
 * ThreadTimer calls TrdIdleTime every Tick milliseconds, and depending on the CaptureModes flags
 * that poll samples the cursor position and the Windows last-input time. Keyboard and mouse flags
 * also subscribe handlers to HookManager's global events. Any detected input marks a change; the
 * next poll then resets a countdown to IdleTime, while each quiet poll subtracts Tick. At zero or
 * below, Activity becomes Idle, and ActivityChanged fires only on transitions. Call Start to begin
 * and Stop or Dispose to end; State and StateChanged follow those calls.
 */
using UserActivityMonitor;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace HelperLibrary
{
    /// <summary>
    /// Owns its ThreadTimer and disposes it in Dispose; the HookManager events are static, so Stop
    /// must run or they keep referencing this instance.
    /// </summary>
    public class MouseAndKbdHook : IDisposable
    {
        #region Creation

        /// <summary>
        /// Raised on the thread that sets Activity, which during polling is the thread ThreadTimer
        /// runs TrdIdleTime on.
        /// </summary>
        public event EventHandler<EventArgs<ActivityMode>> ActivityChanged;
        /// <summary>
        /// When no handler is attached, failures are written to Trace instead of being raised.
        /// </summary>
        public event EventHandler<EventArgs<Exception>> Error;
        public event EventHandler StateChanged;

        /// <summary>
        /// Written by the input handlers and reset directly by TrdIdleTime; only a false-to-true
        /// flip through InternalActive sets Changed.
        /// </summary>
        bool bActive = false;
        bool InternalActive
        {
            get { return bActive; }
            set
            {
                // Only a real change marks Changed, so repeated input between two polls counts
                // once.
                if (bActive != value)
                {
                    bActive = value;
                    Changed = true;
                }
            }
        }
        /// <summary>
        /// Starts true so the first poll resets the countdown and reports Active.
        /// </summary>
        bool changed = true;
        bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        /// <summary>
        /// Last GetLastInputInfo time seen; each poll compares against it to detect new input.
        /// </summary>
        private uint lastInputTime = 0;
        private User32.LASTINPUTINFO lastInputInfo = new User32.LASTINPUTINFO();
        private ThreadTimer trdTimer;
        public CaptureMode CaptureModes
        {
            get;
            protected set;
        } = defaultCaptureMode;
        
        /// <summary>
        /// Milliseconds of quiet left before Idle; starts equal to the default IdleTime.
        /// </summary>
        int counterDown = 10000;
        /// <summary>
        /// A time left after last user activity
        /// </summary>
        public int CounterDown
        {
            get { return counterDown; }
            set { counterDown = value; }
        }
        /// <summary>
        /// Last sampled cursor position, taken at Start when MouseMoveLite is set.
        /// </summary>
        Point oldCursorPosition = new Point(0, 0);

        /// <summary>
        /// The enum is wrapped in Object&lt;T&gt; so Monitor has a stable reference object to lock
        /// on.
        /// </summary>
        private Object<ActivityMode> activity = new Object<ActivityMode>(ActivityMode.Active);
        /// <summary>
        /// Milliseconds the Activity setter waits for that lock before reporting a timeout.
        /// </summary>
        private int bigLockTimeout = 2000;
        private State state = State.Stopped;

        public State State
        {
            get => state;
            // Raises StateChanged only on real transitions, synchronously on the caller's thread.
            protected set
            {
                if (State != value)
                {
                    state = value;
                    StateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        
        public ActivityMode Activity
        { 
            get
            {
                return activity.Data;
            }
            set
            {
                // Cheap unlocked pre-check; the value is tested again under the lock, so two
                // threads setting the same value raise only one event.
                if (Activity == value)
                    return;

                bool changed = false;
                if (System.Threading.Monitor.TryEnter(activity, bigLockTimeout))
                {
                    try
                    {
                        if (activity.Data != value)
                        {
                            activity.Data = value;
                            changed = true;
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(activity);
                    }

                    // The event is raised after the lock is released, so a slow handler does not
                    // keep other setters waiting on it.
                    if (changed)
                        ActivityChanged?.Invoke(this, new EventArgs<ActivityMode>(value));
                }
                else
                {
                    // On timeout the new value is dropped; with no Error handler the timeout is
                    // only traced.
                    if (Error != null)
                        Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Change activity timeout= " + bigLockTimeout.ToString())));
                    else
                        Trace.WriteLine($"[MouseAndKbdHook]: Name: {Name}, change activity timeout= {bigLockTimeout}");
                }
            }
        }

        int tick = 1000;
        /// <summary>
        /// Idle time threshold timer tick
        /// </summary>
        public int Tick
        {
            get
            {
                return tick;
            }
            set
            {
                // Pushes the new interval to the timer; the countdown arithmetic in TrdIdleTime
                // uses the stored tick.
                trdTimer.IntervalMilliseconds = value;
                tick = value;
            }
        }

        int idleTime = 10000;
        /// <summary>
        /// Idle time threshold
        /// </summary>
        public int IdleTime
        {
            get { return idleTime; }
            set
            {
                // Changing the threshold restarts the countdown: setting 5000 makes counterDown
                // 5000 even while idle, so the next poll reports Active.
                if (idleTime != value)
                {
                    idleTime = value;
                    counterDown = idleTime;
                }
            }
        }

        public bool IsKbdHooked
        {
            get
            {
                // False whenever the timer is not running, whatever HookManager reports.
                if (trdTimer == null || trdTimer.State != ThreadTimerState.Running)
                    return false;
                return (CaptureModes & CaptureMode.KeyboardActions) == CaptureMode.KeyboardActions && HookManager.IsKeyboardHooked;
            }
        }

        public bool IsMouseHooked
        {
            get
            {
                if (trdTimer == null || trdTimer.State != ThreadTimerState.Running)
                    return false;
                return (CaptureModes & CaptureMode.MouseActions) == CaptureMode.MouseActions && HookManager.IsMouseHooked;
            }
        }
        #endregion

        #region Creation

        /// <summary>
        /// Keeps HookManager's current HookAllApplications setting and uses the default capture
        /// mode.
        /// </summary>
        public MouseAndKbdHook(string name) : this(HookManager.HookAllApplications, name)
        {
        }

        public MouseAndKbdHook(bool hookAllApplications, string name) : this(defaultCaptureMode, hookAllApplications, name)
        {
        }

        public MouseAndKbdHook(CaptureMode captureMode, bool hookAllApplications, string name)
        {
            CaptureModes = captureMode;
            
            // HookAllApplications is static on HookManager, so this overwrites the setting seen by
            // every instance.
            HookManager.HookAllApplications = hookAllApplications;
            lastInputInfo = new User32.LASTINPUTINFO();
            // GetLastInputInfo requires cbSize to hold the structure's size before it is called.
            lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);

            // The timer gets the initial Tick as its interval and TrdIdleTime as its callback;
            // Start and Stop drive it later.
            trdTimer = new ThreadTimer(System.Threading.ApartmentState.STA, false, name, Tick, TrdIdleTime);
            // Timer errors are rewrapped in MouseAndKbdException and forwarded through Error.
            trdTimer.Error += new EventHandler<EventArgs<Exception>>(trdTimer_Error);
        }
        #endregion

        #region Methods

        public string Name
        {
            get
            {
                // Never null: empty when there is no timer or the timer has no name.
                if (trdTimer == null)
                    return string.Empty;
                return trdTimer.Name ?? string.Empty;
            }
        }
        
        /// <summary>
        /// The keyboard and mouse subscriptions sit in separate try blocks, so a Win32Exception
        /// from one does not prevent the other.
        /// </summary>
        protected void SubscribeEvents()
        {
            try
            {
                if ((CaptureModes & CaptureMode.KeyboardActions) == CaptureMode.KeyboardActions)
                {
                    HookManager.KeyPress += HookManager_KeyPress;
                    HookManager.KeyUp += HookManager_KeyUp;
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                if (Error != null)
                    Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to monitor.", ex)));
                else
                    Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }
            
            try
            {
                if ((CaptureModes & CaptureMode.MouseActions) == CaptureMode.MouseActions)
                {
                    HookManager.MouseClick += HookManager_MouseClick;
                    HookManager.MouseMove += HookManager_MouseMove;
                    HookManager.MouseWheel += HookManager_MouseWheel;
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                if (Error != null)
                    Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to monitor.", ex)));
                else
                    Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }
        }

        /// <summary>
        /// Uses the same flag checks as SubscribeEvents, so it removes the handlers that call
        /// added.
        /// </summary>
        protected void UnsubscribeEvents()
        {
            try
            {
                if ((CaptureModes & CaptureMode.KeyboardActions) == CaptureMode.KeyboardActions)
                {
                    HookManager.KeyPress -= HookManager_KeyPress;
                    HookManager.KeyUp -= HookManager_KeyUp;
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                if (Error != null)
                    Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to monitor.", ex)));
                else
                    Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }

            try
            {
                if ((CaptureModes & CaptureMode.MouseActions) == CaptureMode.MouseActions)
                {
                    HookManager.MouseClick -= HookManager_MouseClick;
                    HookManager.MouseMove -= HookManager_MouseMove;
                    HookManager.MouseWheel -= HookManager_MouseWheel;
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                if (Error != null)
                    Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to monitor.", ex)));
                else
                    Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }
        }

        /// <summary>
        /// Every input handler only marks activity; the countdown is updated by TrdIdleTime on the
        /// next poll.
        /// </summary>
        protected void HookManager_KeyPress(object sender, KeyPressEventArgs e)
        {
            InternalActive = true;
        }

        protected void HookManager_KeyUp(object sender, KeyEventArgs e)
        {
            InternalActive = true;
        }
        
        protected void HookManager_MouseWheel(object sender, MouseEventArgs e)
        {
            InternalActive = true;
        }

        protected void HookManager_MouseMove(object sender, MouseEventArgs e)
        {
            InternalActive = true;
        }

        protected void HookManager_MouseClick(object sender, MouseEventArgs e)
        {
            InternalActive = true;
        }

        /// <summary>
        /// By default only the cursor poll and the last-input poll are enabled.
        /// </summary>
        private static CaptureMode defaultCaptureMode = CaptureMode.MouseMoveLite | CaptureMode.LastInputLite;

        /// <summary>
        /// Moving the cursor counts as activity even without clicks or keys; each poll compares the
        /// position with the previous sample.
        /// </summary>
        private void MouseHookPosition()
        {
            if (Cursor.Position.X != oldCursorPosition.X || Cursor.Position.Y != oldCursorPosition.Y)
            {
                oldCursorPosition = Cursor.Position;
                InternalActive = true;
            }
        }
        
        /// <summary>
        /// dwTime is the tick count of the last input event, so any change since the previous poll
        /// means new input; a failed call changes nothing.
        /// </summary>
        private void HookLastInputTime()
        {
            if (User32.GetLastInputInfo(ref lastInputInfo))
            {
                if (lastInputTime != lastInputInfo.dwTime)
                {
                    lastInputTime = lastInputInfo.dwTime;
                    InternalActive = true;
                }
            }
        }

        /// <summary>
        /// Runs once per timer tick: it polls the enabled sources, consumes the Changed flag and
        /// moves the countdown. With IdleTime 10000 and Tick 1000, ten quiet polls take counterDown
        /// from 10000 to 0 and Activity turns Idle.
        /// </summary>
        protected void TrdIdleTime()
        {
            try
            {
                if ((CaptureModes & CaptureMode.MouseMoveLite) == CaptureMode.MouseMoveLite)
                {
                    MouseHookPosition();
                }
                
                if ((CaptureModes & CaptureMode.LastInputLite) == CaptureMode.LastInputLite)
                {
                    HookLastInputTime();
                }
            
                if (Changed)
                {
                    // Changed is consumed and bActive is cleared directly rather than through
                    // InternalActive, which rearms detection without setting Changed again.
                    Changed = false;
                    CounterDown = IdleTime;
                    bActive = false;
                    Activity = ActivityMode.Active;
                }
                else if (counterDown - tick < counterDown)
                {
                    // The guard stops counting once subtracting tick would wrap past int.MinValue
                    // into a larger value, and a Tick of 0 or less never decrements.
                    counterDown -= tick;
                }

                // Activity is assigned on every poll, but its setter returns early when the value
                // is unchanged, so events fire only on transitions.
                if (counterDown <= 0)
                {                
                    Activity = ActivityMode.Idle;
                }
                else
                {
                    Activity = ActivityMode.Active;
                }
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                // A thread abort is only traced, never raised through Error.
                Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }
            catch (Exception ex)
            {
                if (Error != null)
                    Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to monitor.", ex)));
                else
                    Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }
        }

        /// <summary>
        /// Samples the cursor and the last-input time first, so only input after Start counts as
        /// new at the next poll; it then subscribes the hooks and starts the timer.
        /// </summary>
        public void Start()
        {
            try
            {
                Trace.WriteLine($"[MouseAndKbdHook]: {Name} is attempting to Start, State: {State}");
                if ((CaptureModes & CaptureMode.MouseMoveLite) == CaptureMode.MouseMoveLite)
                {
                    oldCursorPosition = Cursor.Position;
                }
                
                if ((CaptureModes & CaptureMode.LastInputLite) == CaptureMode.LastInputLite)
                {
                    if (User32.GetLastInputInfo(ref lastInputInfo))
                        lastInputTime = lastInputInfo.dwTime;
                }
                
                SubscribeEvents();

                trdTimer.Start();

            }
            catch (Exception ex)
            {
                if (Error != null)
                    Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to start.", ex)));
                else
                    Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }
            finally
            {
                // State becomes Started even when a step above threw and was reported; exceptions
                // from StateChanged handlers are caught here as well.
                try
                {
                    State = State.Started;
                }
                catch(Exception ex)
                {
                    if (Error != null)
                        Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to start.", ex)));
                    else
                        Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
                }
            }
        }

        /// <summary>
        /// Unsubscribes the HookManager handlers before stopping the timer; State becomes Stopped
        /// even if either step throws.
        /// </summary>
        public void Stop()
        {
            try
            {
                Trace.WriteLine($"[MouseAndKbdHook]: {Name} is attempting to Stop, State: {State}");
                UnsubscribeEvents();

                trdTimer.Stop();
            }
            catch (Exception ex)
            {
                if (Error != null)
                    Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to stop.", ex)));
                else
                    Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
            }
            finally
            {
                try
                {
                    State = State.Stopped;
                }
                catch (Exception ex)
                {
                    if (Error != null)
                        Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to stop.", ex)));
                    else
                        Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(ex)}");
                }
            }
        }
        
        private void trdTimer_Error(object sender, EventArgs<Exception> e)
        {
            if (Error != null)
            {
                // e.Tag holds the timer's exception, which becomes the inner exception.
                Error.Invoke(this, new EventArgs<Exception>(new MouseAndKbdException("Mouse and Keyboard Activity failed to monitor.", e.Tag)));
                return;
            }
            Trace.WriteLine($"[{ToString()}]: {AdvMessageBox.PrintExceptionRec(e.Tag)}");
        }

        /// <summary>
        /// Stops first when not already stopped, so the static HookManager subscriptions are
        /// removed, then disposes the timer.
        /// </summary>
        public void Dispose()
        {
            if (State != State.Stopped)
                Stop();

            if (trdTimer != null)
                trdTimer.Dispose();
        }
        #endregion
    }
}
