/*
 * Counts down IntervalMilliseconds on its own thread, runs CallbackMethod on that thread each time
 * the count reaches zero, and then starts the count again. InternalDoWork polls about every 10 ms
 * and subtracts real elapsed time only while State is Running, so Stop pauses the countdown and
 * Start resumes it. RemainingMilliseconds, State and IsCallingBack raise change events on the
 * thread that changes them, mostly the worker. Exceptions from the callback or from handlers go to
 * ReportError instead of ending the loop. Dispose stops the timer and clears the thread reference,
 * which makes the worker loop exit.
 */
using System;
using System.Threading;

namespace HelperLibrary
{
    public class ThreadTimer : IDisposable
    {
        /// <summary>
        /// Created in the constructor but started only by the first Start; a null value means
        /// disposed and ends the worker loop.
        /// </summary>
        private Thread trdWorker;

        private ThreadStart callbackMethod;
        private ThreadTimerState state;
        /// <summary>
        /// Step at which RemainingMilliseconds is published; the worker polls at the smaller of
        /// this value and 10 ms.
        /// </summary>
        private int tickMilliseconds = 1000;
        private int intervalMilliseconds = 10000;
        /// <summary>
        /// Published countdown; the worker keeps its own counter and copies it here only at tick
        /// steps or at zero.
        /// </summary>
        private int remainingMilliseconds = 0;
        private bool isCallingBack = false;

        private bool enableLogging = false;

        private string name;
        private object tag;

        public event EventHandler<EventArgs<Exception>> Error;

        public event EventHandler<EventArgs<ThreadTimerState>> StateChanged;
        public event EventHandler<EventArgs<bool>> IsCallingBackChanged;
        public event EventHandler<EventArgs<int>> RemainingTimeChanged;

        /// <summary>
        /// Foreground STA thread with a 10-second interval and no callback.
        /// </summary>
        public ThreadTimer()
            : this(ApartmentState.STA, false, "ThreadTimer", 10000, null)
        {
        }

        /// <summary>
        /// Builds the thread without starting it. If the interval is shorter than the default 1000
        /// ms tick, the tick is lowered to match so the IntervalMilliseconds check passes; an
        /// interval of 500 gives a tick and an interval of 500. An interval of 0 or less fails when
        /// TickMilliseconds rejects it.
        /// </summary>
        public ThreadTimer(ApartmentState appartmentState, bool isBackground, string name, int intervalMilliseconds, ThreadStart callbackMethod)
        {
            // Define the thread
            trdWorker = new Thread(InternalDoWork);

            // Define thread state
            trdWorker.SetApartmentState(appartmentState);
            trdWorker.IsBackground = isBackground;

            // Define timer properties
            Name = name;
            if (intervalMilliseconds < TickMilliseconds)
            {
                TickMilliseconds = intervalMilliseconds;
            }
            IntervalMilliseconds = intervalMilliseconds;

            // Define callback
            CallbackMethod = callbackMethod;
        }

        public ThreadStart CallbackMethod
        {
            get { return callbackMethod; }
            set { callbackMethod = value; }
        }

        public bool EnableLogging
        {
            get { return enableLogging; }
            set { enableLogging = value; }
        }

        /// <summary>
        /// A null name reads as "ThreadTimer", and that value is also given to the worker thread.
        /// </summary>
        public string Name
        {
            get
            {
                return name ?? "ThreadTimer";
            }
            protected set
            {
                name = value;

                // verify if it is different
                if (trdWorker != null && trdWorker.Name != Name)
                {
                    trdWorker.Name = Name;
                }
            }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public ThreadTimerState State
        {
            get
            {
                return state;
            }
            protected set
            {
                if (state != value)
                {
                    if (EnableLogging)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("[ThreadTimer]: Changing {0} State from {1} to {2}", Name, state, value));
                    }

                    // Update value
                    state = value;

                    // Launch event
                    try
                    {
                        if (StateChanged != null)
                        {
                            StateChanged(this, new EventArgs<ThreadTimerState>(value));
                        }
                    }
                    catch (Exception exception)
                    {
                        ReportError(exception);
                    }
                }
            }

        }

        /// <summary>
        /// Must be positive; it is not checked against IntervalMilliseconds here.
        /// </summary>
        public int TickMilliseconds
        {
            get { return tickMilliseconds; }
            set
            {
                if (value <= 0)
                {
                    throw new PException("Timer Tick must be greater than zero.");
                }
                tickMilliseconds = value;
            }
        }

        /// <summary>
        /// Must be positive and at least TickMilliseconds, so set the tick first when lowering
        /// both. A new value takes effect only when the countdown restarts after a callback.
        /// </summary>
        public int IntervalMilliseconds
        {
            get { return intervalMilliseconds; }
            set
            {
                if (value <= 0)
                {
                    throw new PException("Timer interval must be greater than zero.");
                }

                if (value < TickMilliseconds)
                {
                    throw new PException("Timer interval must be greater than or equal the tick.");
                }

                intervalMilliseconds = value;
            }
        }

        public bool IsDisposed
        {
            get
            {
                return trdWorker == null;
            }
        }

        /// <summary>
        /// True while CallbackMethod runs on the worker thread.
        /// </summary>
        public bool IsCallingBack
        {
            get
            {
                return isCallingBack;
            }
            protected set
            {
                if (isCallingBack != value)
                {
                    if (EnableLogging)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("[ThreadTimer]: Changing {0} IsCallingBack from {1} to {2}", Name, isCallingBack, value));
                    }

                    // Update value
                    isCallingBack = value;

                    // Launch event
                    try
                    {
                        if (IsCallingBackChanged != null)
                        {
                            IsCallingBackChanged(this, new EventArgs<bool>(value));
                        }
                    }
                    catch (Exception exception)
                    {
                        ReportError(exception);
                    }
                }
            }
        }

        public int RemainingMilliseconds
        {
            get
            {
                return remainingMilliseconds;
            }
            protected set
            {
                if (remainingMilliseconds != value)
                {
                    // Update value
                    remainingMilliseconds = value;

                    // Launch event
                    try
                    {
                        if (RemainingTimeChanged != null)
                        {
                            RemainingTimeChanged(this, new EventArgs<int>(value));
                        }
                    }
                    catch (Exception exception)
                    {
                        ReportError(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Worker loop: the local counter holds the precise remaining time, and nowTime holds the
        /// moment it was last charged. While Running, each pass subtracts the elapsed time and
        /// clamps at 0. While stopped, nowTime only moves forward, so paused time is never charged.
        /// </summary>
        protected void InternalDoWork()
        {
            DateTime nowTime = DateTime.Now;
            try
            {
                int counter = RemainingMilliseconds = IntervalMilliseconds;

                // Timer starts
                while (!IsDisposed)
                {
                    // Verify if the timer is enabled
                    if (this.State == ThreadTimerState.Running)
                    {
                        // discount elapsed time
                        if (counter > RemainingMilliseconds)
                        {
                            // Lets SetRemainingTime shorten the countdown; the counter adopts a
                            // published value only if it is lower.
                            counter = RemainingMilliseconds;
                        }

                        counter = counter - (int)DateTime.Now.Subtract(nowTime).TotalMilliseconds;
                        nowTime = DateTime.Now;
                        if (counter < 0)
                        {
                            counter = 0;
                        }

                        // Update the timer and update display
                        if (counter == 0 || (RemainingMilliseconds - counter) >= TickMilliseconds)
                        {
                            // Publishing only after a full tick, or at zero, limits
                            // RemainingTimeChanged to about one event per tick. With a tick of
                            // 1000 and an interval of 10000, 9000 is published once about a second
                            // has passed, not at every 10 ms poll.
                            RemainingMilliseconds = counter;
                        }

                        // Verify if the timer ended
                        if (counter <= 0)
                        {
                            // The callback runs synchronously on this thread, and nowTime was
                            // taken before it, so its running time is charged to the next
                            // interval. A 3000 ms callback with a 10000 ms interval leaves about
                            // 7000 ms until the next callback.
                            IsCallingBack = true;
                            try
                            {
                                if (CallbackMethod != null)
                                {
                                    CallbackMethod();
                                }
                            }
                            catch (Exception exception)
                            {
                                ReportError(exception);
                            }
                            IsCallingBack = false;

                            // Restore initial countdown
                            counter = RemainingMilliseconds = IntervalMilliseconds;
                        }
                    }
                    else
                    {
                        nowTime = DateTime.Now;
                    }

                    // Polling at most every 10 ms keeps a callback at most about one poll late;
                    // Dispose is noticed on the next pass.
                    Thread.Sleep(Math.Min(TickMilliseconds, 10));
                }
            }
            catch (Exception exception)
            {
                // Errors outside the callback end the worker thread after being reported.
                ReportError(exception);
            }
        }

        /// <summary>
        /// When a thread is paused and Started again, it will start counting from the remaining time it had 
        /// when it was stoped (i.e. if you pause the thread when it had 16 sec remaining, after starting 
        /// the timer again it will callback after 16 sec from when you started it).
        /// </summary>
        public void Start()
        {
            // A running timer is left as it is, even before the disposed check.
            if (State == ThreadTimerState.Running)
            {
                return;
            }
            else if (IsDisposed)
            {
                throw new PException(string.Format("{0} is disposed.", Name));
            }
            State = ThreadTimerState.Running;

            // Start thread
            if ((trdWorker.ThreadState & ThreadState.Unstarted) == ThreadState.Unstarted)
            {
                // The Unstarted check starts the thread on the first call only, since a second
                // Thread.Start would throw; later calls just set State back to Running.
                trdWorker.Start();
            }
        }

        /// <summary>
        /// Only changes State; the worker keeps polling but stops charging time, so
        /// RemainingMilliseconds keeps its value until Start.
        /// </summary>
        public void Stop()
        {
            State = ThreadTimerState.Stopped;
        }

        /// <summary>
        /// Negative values become 0, which makes the worker run the callback on its next pass while
        /// Running. Values above the worker's current count are not adopted (see InternalDoWork).
        /// </summary>
        public void SetRemainingTime(int remainingMilliseconds)
        {
            if (remainingMilliseconds < 0)
            {
                remainingMilliseconds = 0;
            }
            RemainingMilliseconds = remainingMilliseconds;
        }

        /// <summary>
        /// Sends the exception to Error handlers, or writes it to Trace when none are attached. An
        /// exception thrown by a handler is itself written to Trace, so it never escapes to the
        /// worker loop.
        /// </summary>
        protected void ReportError(Exception ex)
        {
            try
            {
                if (Error != null)
                {
                    Error(this, new EventArgs<Exception>(ex));
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(AdvMessageBox.PrintExceptionRec(exception));
            }
        }

        /// <summary>
        /// Does not wait for the worker, which exits at its next check of IsDisposed, within one
        /// poll unless a callback is running. State stays Stopped, and a later Start throws.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // Stop the execution
            Stop();

            // Dispose the thread
            trdWorker = null;
        }
    }
}
