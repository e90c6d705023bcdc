/*
 * Runs a set of schedules on a BackgroundWorker thread, checking them about once a second and
 * launching each schedule's actions when its next runtime is valid. The engine hooks the insert
 * and remove events of the Schedules list. For each schedule it copies the lock settings, sets
 * itself as the schedule's Engine, subscribes to the action events and keeps a sorted AllActions
 * index in step, then raises those events again as its own. The add, remove and update methods
 * take a write lock and change actions only through each schedule's own Actions list, and they
 * rely on those events to keep AllActions current. Start launches the worker, Stop sets the cancel
 * flag and waits, and Dispose stops the engine and drops both lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace HelperLibrary.ScheduleEngine
{
    /// <summary>
    /// Action events reach subscribers with the engine as sender, not the action, so handlers read
    /// the action from the event arguments.
    /// </summary>
    public class SchedulerEngine : IDisposable
    {
        /// <summary>
        /// List of all actions.
        /// </summary>
        private ArrayListSlim<IScheduleAction> allActions = new ArrayListSlim<IScheduleAction>();

        /// <summary>
        /// An error happened.
        /// </summary>
        public event EventHandler<EventArgs<System.Exception>> Error;

        /// <summary>
        /// Action is launched.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction>> ActionLaunched;

        /// <summary>
        /// Action is completed.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction, RunWorkerCompletedEventArgs>> ActionCompleted;

        /// <summary>
        /// Action enable is changed.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction>> ActionEnableChanged;

        /// <summary>
        /// Action state is changed.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction>> ActionStateChanged;

        /// <summary>
        /// Action is inserted.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction>> ActionInserted;

        /// <summary>
        /// Action is removed.
        /// </summary>
        public event EventHandler<EventArgs<IScheduleAction>> ActionRemoved;

        /// <summary>
        /// History of (schedule) is added.
        /// </summary>
        public event EventHandler<EventArgs<ScheduleBase, ScheduleHistoryItem>> ScheduleHistoryAdded;

        /// <summary>
        /// Schedule is inserted.
        /// </summary>
        public event EventHandler<EventArgs<ScheduleBase>> ScheduleInserted;

        /// <summary>
        /// Schedule is removed.
        /// </summary>
        public event EventHandler<EventArgs<ScheduleBase>> ScheduleRemoved;

        /// <summary>
        /// Thread worker for checking each schedule.
        /// </summary>
        private BackgroundWorker bWorker = new BackgroundWorker();

        /// <summary>
        /// List of all schedules.
        /// </summary>
        private ArrayListSlim<ScheduleBase> schedules = new ArrayListSlim<ScheduleBase>();

        /// <summary>
        /// Command the thread to cancel.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Lock for modifying the collections.
        /// </summary>
        private System.Threading.ReaderWriterLockSlim modifyLock =
            new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Start sets StartDate and clears EndDate, and InternalRun sets EndDate when its loop
        /// exits. FirstStartDate keeps only the first start, because the StartDate setter fills it
        /// only while it is empty.
        /// </summary>
        private DateTime? startDate;
        private DateTime? endDate;
        private DateTime? firstStartDate;

        /// <summary>
        /// Timeout to use for all of the actions.
        /// </summary>
        private int timeoutToStop = 30000; // default is 30 seconds.

        /// <summary>
        /// Creates a new Schedule Engine.
        /// </summary>
        public SchedulerEngine()
        {
            ///////////////////////////////////////////
            // setup the thread worker.
            bWorker.WorkerSupportsCancellation = true;
            bWorker.WorkerReportsProgress = false; // not important
            // DoWork runs InternalRun on a thread-pool thread. Its loop returns only once cancel
            // is set, a cancellation request is pending, or an exception is caught.
            bWorker.DoWork += new DoWorkEventHandler(bWorker_DoWork);

            ///////////////////////////////////////////
            // setup handling events for list.
            schedules.Inserting += new EventHandler<CancelEventArgs<ScheduleBase>>(schedules_Inserting);
            // Inserting and Removing carry cancel arguments, but the handlers never set Cancel.
            // They only prepare or clear the schedule.
            schedules.Inserted += new EventHandler<EventArgs<ScheduleBase>>(schedules_Inserted);
            schedules.Removing += new EventHandler<CancelEventArgs<ScheduleBase>>(schedules_Removing);
            schedules.Removed += new EventHandler<EventArgs<ScheduleBase>>(schedules_Removed);
        }

        private void bWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.InternalRun();

            // CancellationPending is set by CancelAsync in Stop's timeout path. Setting e.Cancel
            // makes the worker report the run as cancelled.
            if (bWorker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void schedules_Removing(object sender, CancelEventArgs<ScheduleBase> e)
        {
            e.Tag.Actions.Clear();
        }

        private void schedules_Inserting(object sender, CancelEventArgs<ScheduleBase> e)
        {
            // Gives the schedule's Actions and History lists the same timeout and lock mode as
            // Schedules. Setting Engine is what makes InternalRun accept the schedule, through its
            // item.Engine == this check.
            e.Tag.Actions.MillisecondsTimeout = this.Schedules.MillisecondsTimeout;
            e.Tag.Actions.LockEnabled = this.Schedules.LockEnabled;

            e.Tag.History.MillisecondsTimeout = this.Schedules.MillisecondsTimeout;
            e.Tag.History.LockEnabled = this.Schedules.LockEnabled;

            e.Tag.Engine = this;
        }

        private void schedules_Inserted(object sender, EventArgs<ScheduleBase> e)
        {
            //////////////////////////////////////////////////
            // add events to the actions.
            foreach (IScheduleAction item in e.Tag.Actions)
            {
                // Every action already on the schedule gets all four relay handlers. BinaryAdd
                // then indexes it in AllActions, which RunAction, AddAction and RemoveAction
                // search with BinarySearch.
                item.ActionCompleted += new RunWorkerCompletedEventHandler(SchedulerEngine_ActionCompleted);
                item.ActionLaunched += new EventHandler(SchedulerEngine_ActionLaunched);
                item.EnableChanged += new EventHandler(SchedulerEngine_ActionEnableChanged);
                item.StateChanged += new EventHandler(SchedulerEngine_ActionStateChanged);

                // add to all list.
                this.AllActions.BinaryAdd(item);
            }

            // Later action inserts and removes on this schedule reach the engine through these two
            // handlers.
            e.Tag.ActionInserted += new EventHandler<EventArgs<IScheduleAction>>(item_ActionInserted);
            e.Tag.ActionRemoved += new EventHandler<EventArgs<IScheduleAction>>(item_ActionRemoved);

            // Keeps Schedules ordered, which the BinarySearch by schedule ID depends on.
            this.Schedules.Sort();

            if (this.ScheduleInserted != null)
            {
                // Raised with the Schedules list as sender, not the engine, unlike the action
                // events.
                this.ScheduleInserted(sender, e);
            }
        }

        private void schedules_Removed(object sender, EventArgs<ScheduleBase> e)
        {
            //////////////////////////////////////////////////
            // remove events from the actions.
            foreach (IScheduleAction item in e.Tag.Actions)
            {
                // Unsubscribing with new delegate instances works because delegates to the same
                // method and target compare equal.
                item.ActionCompleted -= new RunWorkerCompletedEventHandler(SchedulerEngine_ActionCompleted);
                item.ActionLaunched -= new EventHandler(SchedulerEngine_ActionLaunched);
                item.EnableChanged -= new EventHandler(SchedulerEngine_ActionEnableChanged);
                item.StateChanged -= new EventHandler(SchedulerEngine_ActionStateChanged);
            }

            e.Tag.ActionInserted -= new EventHandler<EventArgs<IScheduleAction>>(item_ActionInserted);
            e.Tag.ActionRemoved -= new EventHandler<EventArgs<IScheduleAction>>(item_ActionRemoved);

            // A null Engine makes InternalRun skip this schedule even if a pass is already
            // iterating over it.
            e.Tag.Engine = null;

            if (this.ScheduleRemoved != null)
            {
                this.ScheduleRemoved(sender, e);
            }
        }

        /// <summary>
        /// List of all schedules.
        /// </summary>
        public ArrayListSlim<ScheduleBase> Schedules
        {
            get { return schedules; }
            protected set { schedules = value; }
        }

        /// <summary>
        /// List of all actions.
        /// </summary>
        private ArrayListSlim<IScheduleAction> AllActions
        {
            get { return allActions; }
            set { allActions = value; }
        }

        /// <summary>
        /// Returns a new list holding the same action objects with the engine's timeout and lock
        /// settings. Callers can change the list itself without changing the engine's index.
        /// </summary>
        public ArrayListSlim<IScheduleAction> GetAllActions()
        {
            ArrayListSlim<IScheduleAction> allActions = new ArrayListSlim<IScheduleAction>();
            allActions.MillisecondsTimeout = this.Schedules.MillisecondsTimeout;
            allActions.LockEnabled = this.Schedules.LockEnabled;

            foreach (IScheduleAction item in this.AllActions)
            {
                allActions.Add(item);
            }

            return allActions;
        }

        /// <summary>
        /// T filters by runtime type, but the result stays typed as IScheduleAction.
        /// </summary>
        public ArrayListSlim<IScheduleAction> GetAllActions<T>()
        {
            ArrayListSlim<IScheduleAction> allActions = new ArrayListSlim<IScheduleAction>();
            allActions.MillisecondsTimeout = this.Schedules.MillisecondsTimeout;
            allActions.LockEnabled = this.Schedules.LockEnabled;

            foreach (IScheduleAction item in this.AllActions)
            {
                if (item is T)
                {
                    allActions.Add(item);
                }
            }

            return allActions;
        }

        public ArrayListSlim<T> GetAllActionsEx<T>()
        {
            ArrayListSlim<T> allActions = new ArrayListSlim<T>();
            allActions.MillisecondsTimeout = this.Schedules.MillisecondsTimeout;
            allActions.LockEnabled = this.Schedules.LockEnabled;

            foreach (IScheduleAction item in this.AllActions)
            {
                if (item is T)
                {
                    // Casting through object lets T be any type, including an interface an action
                    // implements. The cast only runs after the is T check, so it cannot fail.
                    allActions.Add((T)(object)item);
                }
            }

            return allActions;
        }

        public DateTime? EndDate
        {
            get { return endDate; }
            protected set { endDate = value; }
        }

        public DateTime? StartDate
        {
            get { return startDate; }
            protected set
            {
                startDate = value;

                if (!this.FirstStartDate.HasValue)
                {
                    this.FirstStartDate = value;
                }
            }
        }

        public DateTime? FirstStartDate
        {
            get { return firstStartDate; }
            protected set { firstStartDate = value; }
        }

        /// <summary>
        /// Stopped when cancel is true.  If you click cancel on a running action, it will be removed. (gracefully quit).
        /// </summary>
        public bool Cancel
        {
            get { return cancel; }
        }

        /// <summary>
        /// Determines whether the engine is running. 
        /// </summary>
        public bool IsRunning
        {
            // Stays true until InternalRun returns and DoWork ends, not merely until cancel is
            // set.
            get { return bWorker.IsBusy; }
        }

        /// <summary>
        /// Starts the schedule engine on a new thread.
        /// </summary>
        public void Start()
        {
            // A second Start while running does not throw. It reports a ScheduleException through
            // Error, and the exception is lost if nobody subscribes.
            if (this.IsRunning == false)
            {
                // cancel must be reset first, because InternalRun's loop exits at once while it is
                // true.
                this.cancel = false;
                this.StartDate = DateTime.Now;
                this.EndDate = null;
                bWorker.RunWorkerAsync();
            }
            else
            {
                ScheduleException exception = new ScheduleException("The Schedule is already running.");

                if (this.Error != null)
                {
                    this.Error(this, new EventArgs<System.Exception>(exception));
                }
            }
        }

        /// <summary>
        /// Stops the Schedule Engine.
        /// </summary>
        /// <param name="cancelRunningAction">Cancel any running actions.</param>
        public void Stop(bool cancelRunningAction)
        {
            // Stop checks every 500 ms. With the default timeoutToStop of 30000 ms, it waits 60
            // sleeps before calling CancelAsync, then up to another 60 while CancellationPending
            // is set. The caller can be blocked for about twice timeoutToStop.
            int sleepTime = 500;
            int timeout = 0;

            // The worker sees the flag between schedules, between actions and after its one-second
            // sleep, so a pass in progress is cut short rather than abandoned at once.
            this.cancel = true;

            // With true, every running action on every schedule gets its Cancel flag set. With
            // false, running actions are left to finish on their own.
            if (cancelRunningAction)
            {
                foreach (ScheduleBase item in this.Schedules)
                {
                    this.Stop(item);
                }
            }
            
            while (this.IsRunning)
            {
                System.Threading.Thread.Sleep(sleepTime);

                timeout += sleepTime;

                #region check timeout

                if (timeout >= this.timeoutToStop)
                {
                    bWorker.CancelAsync();

                    timeout = 0;

                    while (bWorker.CancellationPending)
                    {
                        System.Threading.Thread.Sleep(sleepTime);

                        timeout += sleepTime;

                        if (timeout >= this.timeoutToStop)
                        {
                            try
                            {
                                // Throwing fills in the exception's stack trace before it is
                                // handed to Error. The timeout is reported, not raised to the
                                // caller.
                                throw new ScheduleException("Timeout to stop Schedule Engine.");
                            }
                            catch (ScheduleException ex)
                            {
                                if (this.Error != null)
                                {
                                    this.Error(this, new EventArgs<System.Exception>(ex));
                                }
                            }

                            break;
                        }
                    }

                    // Leaves the outer wait after the cancel request whether or not the worker has
                    // finished.
                    break;
                }

                #endregion
            }
        }
        
        /// <summary>
        /// Stops all of the items under a Schedule.
        /// </summary>
        /// <param name="scd"></param>
        public void Stop(ScheduleBase scd)
        {
            foreach (IScheduleAction item in scd.Actions)
            {
                this.Stop(item);
            }
        }

        /// <summary>
        /// Stops the specified Schedule Action.
        /// </summary>
        /// <param name="act"></param>
        public void Stop(IScheduleAction act)
        {
            // Only actions in the Running state are flagged; stopping an idle action does nothing.
            if (act.State == ScheduleActionState.Running)
            {
                act.Cancel = true;
            }
        }

        /// <summary>
        /// Internal running method from the thread.
        /// </summary>
        protected void InternalRun()
        {
            EventArgs<ScheduleBase, ScheduleHistoryItem> tagArgs;

            try
            {
                // Each pass visits the schedules in list order, then sleeps one second. So a due
                // schedule is noticed within about a second of a pass, and cancel between passes
                // takes up to that long.
                while (this.cancel == false && bWorker.CancellationPending == false)
                {
                    /////////////////////////////////////////
                    // check each schedule.
                    foreach (ScheduleBase item in this.Schedules)
                    {
                        // check for cancel.
                        if (this.cancel || bWorker.CancellationPending)
                        {
                            break;
                        }

                        // Each accepted check records a history item that pairs the planned
                        // NextRuntime with the actual time, raises ScheduleHistoryAdded, and only
                        // then launches the actions.
                        if (item.IsNextRuntimeValid && item.Engine == this)
                        {
                            /////////////////////////////////////////////
                            // add the history item.
                            tagArgs = new EventArgs<ScheduleBase, ScheduleHistoryItem>(item,
                                new ScheduleHistoryItem(item.NextRuntime.Value, DateTime.Now));

                            item.History.Add(tagArgs.Tag);

                            if (this.ScheduleHistoryAdded != null)
                            {
                                this.ScheduleHistoryAdded(this, tagArgs);
                            }

                            ////////////////////////////////////////
                            // now launch any actions.
                            foreach (IScheduleAction itemAction in item.Actions)
                            {
                                // check for cancel.
                                if (this.cancel || bWorker.CancellationPending)
                                {
                                    break;
                                }

                                // Actions are started one after another from this thread, and
                                // ShouldRun decides whether each one is launched on this pass.
                                if (itemAction.ShouldRun)
                                {
                                    itemAction.InvokeAction();
                                }
                            }
                        }
                    }

                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop for good. It is reported through Error, the worker
                // finishes, and EndDate below is still set.
                if (this.Error != null)
                {
                    this.Error(this, EventArgs<Exception>.Create(ex));
                }
            }

            this.EndDate = DateTime.Now;
        }

        private void SchedulerEngine_ActionStateChanged(object sender, EventArgs e)
        {
            if (this.ActionStateChanged != null)
            {
                // Only actions subscribed in schedules_Inserted or item_ActionInserted call this,
                // so sender is always the action itself.
                this.ActionStateChanged(this, new EventArgs<IScheduleAction>((IScheduleAction)sender));
            }
        }

        private void SchedulerEngine_ActionEnableChanged(object sender, EventArgs e)
        {
            if (this.ActionEnableChanged != null)
            {
                this.ActionEnableChanged(this, new EventArgs<IScheduleAction>((IScheduleAction)sender));
            }
        }

        private void item_ActionRemoved(object sender, EventArgs<IScheduleAction> e)
        {
            // Keeps AllActions in step when a schedule drops an action, and unsubscribes it so a
            // removed action no longer reports through the engine.
            this.AllActions.Remove(e.Tag);

            e.Tag.ActionCompleted -= new RunWorkerCompletedEventHandler(SchedulerEngine_ActionCompleted);
            e.Tag.ActionLaunched -= new EventHandler(SchedulerEngine_ActionLaunched);
            e.Tag.EnableChanged -= new EventHandler(SchedulerEngine_ActionEnableChanged);
            e.Tag.StateChanged -= new EventHandler(SchedulerEngine_ActionStateChanged);

            if (this.ActionRemoved != null)
            {
                this.ActionRemoved(this, e);
            }
        }

        private void item_ActionInserted(object sender, EventArgs<IScheduleAction> e)
        {
            //////////////////////////////////////////////////
            // add events to the actions.
            this.AllActions.BinaryAdd(e.Tag);

            e.Tag.ActionCompleted += new RunWorkerCompletedEventHandler(SchedulerEngine_ActionCompleted);
            e.Tag.ActionLaunched += new EventHandler(SchedulerEngine_ActionLaunched);
            e.Tag.EnableChanged += new EventHandler(SchedulerEngine_ActionEnableChanged);
            e.Tag.StateChanged += new EventHandler(SchedulerEngine_ActionStateChanged);

            if (this.ActionInserted != null)
            {
                this.ActionInserted(this, e);
            }
        }

        private void SchedulerEngine_ActionLaunched(object sender, EventArgs e)
        {
            IScheduleAction action = (IScheduleAction)sender;

            if (this.ActionLaunched != null)
            {
                this.ActionLaunched(this, EventArgs<IScheduleAction>.Create(action));
            }
        }

        private void SchedulerEngine_ActionCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IScheduleAction action = (IScheduleAction)sender;

            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, EventArgs<IScheduleAction, RunWorkerCompletedEventArgs>.Create(action, e));
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes of the Scheduler.
        /// </summary>
        public void Dispose()
        {
            // Stop(true) blocks until the worker ends or the timeouts pass. After the lists are
            // set to null, any member that reads Schedules or AllActions would dereference null.
            this.Stop(true); // make sure to stop the thread.

            this.allActions = null;
            this.schedules = null;
        }

        #endregion

        /// <summary>
        /// Forces a schedule action to run right now.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public bool RunAction(IScheduleAction action)
        {
            // BinarySearch returns the engine's own instance of an equal action, so the argument
            // only needs to compare equal. A missing action, or one already running, returns
            // false.
            int indx = this.AllActions.BinarySearch(action);

            if (indx >= 0 && this.AllActions[indx].State != ScheduleActionState.Running)
            {
                this.AllActions[indx].InvokeAction();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Searches for a schedule.
        /// </summary>
        /// <param name="scheduleID"></param>
        /// <returns></returns>
        public int BinarySearch(int scheduleID)
        {
            // A ScheduleEmpty built from the ID serves as the search key. The result is an index
            // into Schedules, negative when no schedule matches.
            return this.Schedules.BinarySearch(new ScheduleEmpty(scheduleID));
        }

        /// <summary>
        /// Adds a new action to the list, from the schedule ID.  If action is already added on a different schedule, it
        /// will remove it from that schedule.
        /// </summary>
        /// <param name="scheduleSys">The schedule to add the item to.</param>
        /// <param name="action">The Schedule Action to add.</param>
        public bool AddAction(int scheduleSys, IScheduleAction action)
        {
            ScheduleException exception;

            // Waits up to timeoutToStop ms for the write lock. On timeout it reports through Error
            // and returns false without changing anything. The lock allows recursion, so event
            // handlers run during the change can take it again on the same thread.
            if (this.modifyLock.TryEnterWriteLock(this.timeoutToStop))
            {
                try
                {
                    // A negative ID, a null action or an unknown schedule returns false.
                    if (scheduleSys >= 0 && action != null)
                    {
                        int indx = this.BinarySearch(scheduleSys);

                        if (indx < 0)
                        {
                            return false;
                        }
                        else
                        {
                            ScheduleBase schedule = this.Schedules[indx];

                            // If an equal action is already on the same schedule, nothing is added
                            // and the result is false. Otherwise the indexed action is first taken
                            // off its current schedule, so one action sits on at most one
                            // schedule. For example, an action found on schedule 2 and passed with
                            // scheduleSys 5 is removed from schedule 2, then added to schedule 5.
                            int actionIndx = this.AllActions.BinarySearch(action);

                            // check if the action exists.
                            if (actionIndx >= 0)
                            {
                                // check if the actions are different.
                                if (!this.AllActions[actionIndx].Equals(action) ||
                                    this.AllActions[actionIndx].Schedule.ScheduleID != scheduleSys)
                                {
                                    // remove from the other schedule.
                                    this.AllActions[actionIndx].Schedule.Actions.Remove(AllActions[actionIndx]);
                                }
                                else
                                {
                                    return false; // nothing to add.
                                }
                            }

                            // we can add the action.
                            schedule.Actions.BinaryAdd(action);

                            return true;
                        }
                    }

                    return false;
                }
                finally
                {
                    this.modifyLock.ExitWriteLock();
                }
            }
            else
            {
                exception = new ScheduleException("Timeout to add action.");

                if (this.Error != null)
                {
                    this.Error(this, new EventArgs<System.Exception>(exception));
                }

                return false;
            }
        }

        /// <summary>
        /// Removes an action from a schedule.  The action must exist on a schedule.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public bool RemoveAction(IScheduleAction action)
        {
            ScheduleException exception;

            if (this.modifyLock.TryEnterWriteLock(this.timeoutToStop))
            {
                try
                {
                    // An action missing from the index, or one without a schedule, returns false.
                    // A lock timeout also returns false after reporting through Error.
                    int indx = this.AllActions.BinarySearch(action);

                    // make sure we found the action.
                    if (indx >= 0 && this.AllActions[indx].Schedule != null)
                    {
                        // remove from schedule actions.
                        this.AllActions[indx].Schedule.Actions.Remove(action);

                        return true;
                    }
                }
                finally
                {
                    this.modifyLock.ExitWriteLock();
                }
            }
            else
            {
                exception = new ScheduleException("Timeout to remove action.");

                if (this.Error != null)
                {
                    this.Error(this, new EventArgs<System.Exception>(exception));
                }
            }

            return false;
        }

        /// <summary>
        /// Removes all actions by their type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public void RemoveActions<T>()
        {
            ScheduleException exception;

            if (this.modifyLock.TryEnterWriteLock(this.timeoutToStop))
            {
                try
                {
                    // Removing through the schedule also removes from AllActions during this loop,
                    // so it walks backwards and the indices still to visit do not shift.
                    for (int i = this.AllActions.Count - 1; i >= 0; i--)
                    {
                        // Matches by runtime type, as GetAllActions<T> does.
                        if (this.AllActions[i] is T)
                        {
                            this.AllActions[i].Schedule.Actions.Remove(this.allActions[i]);
                        }
                    }
                }
                finally
                {
                    this.modifyLock.ExitWriteLock();
                }
            }
            else
            {
                exception = new ScheduleException("Timeout to remove actions.");

                if (this.Error != null)
                {
                    this.Error(this, new EventArgs<System.Exception>(exception));
                }
            }
        }

        /// <summary>
        /// Updates only the schedule actions. Will add new ones.
        /// </summary>
        /// <param name="actions"></param>
        public void UpdateActions<T>(ArrayListSlim<IScheduleAction> actions)
        {
            int indx;
            ScheduleException exception;
            Compare2Lists<IScheduleAction> compare = new Compare2Lists<IScheduleAction>();

            if (this.modifyLock.TryEnterWriteLock(this.timeoutToStop))
            {
                try
                {
                    // GetAllActions<T> builds a separate list, so the removals below do not change
                    // the list the comparison was built from. As used here, entries from NewListB
                    // and UnmatchedListB are added, and entries from NewListA and UnmatchedListA
                    // are removed.
                    compare.Analyze(this.GetAllActions<T>(), actions);

                    #region new actions

                    foreach (IScheduleAction item in compare.NewListB)
                    {
                        // make sure we have a schedule.
                        if (((item as IScheduleAction).ScheduleID).HasValue)
                        {
                            indx = this.BinarySearch((item as IScheduleAction).ScheduleID.Value);

                            if (indx >= 0)
                            {
                                this.Schedules[indx].Actions.BinaryAdd(item);
                            }
                        }
                    }

                    #endregion

                    #region remove actions

                    foreach (IScheduleAction item in compare.NewListA)
                    {
                        if (item.Schedule != null)
                        {
                            item.Schedule.Actions.Remove(item);
                        }
                    }

                    // UnmatchedListA entries are removed before UnmatchedListB entries are added
                    // below.
                    foreach (IScheduleAction item in compare.UnmatchedListA)
                    {
                        if (item.Schedule != null)
                        {
                            item.Schedule.Actions.Remove(item);
                        }
                    }

                    #endregion

                    #region insert unmatched

                    foreach (IScheduleAction item in compare.UnmatchedListB)
                    {
                        // make sure we have a schedule.
                        if (((item as IScheduleAction).ScheduleID).HasValue)
                        {
                            indx = this.BinarySearch((item as IScheduleAction).ScheduleID.Value);

                            if (indx >= 0)
                            {
                                this.Schedules[indx].Actions.BinaryAdd(item);
                            }
                        }
                    }

                    #endregion
                }
                finally
                {
                    this.modifyLock.ExitWriteLock();
                }
            }
            else
            {
                exception = new ScheduleException("Timeout to update actions.");

                if (this.Error != null)
                {
                    this.Error(this, new EventArgs<System.Exception>(exception));
                }
            }
        }

        /// <summary>
        /// Updates the schedules only.
        /// </summary>
        /// <param name="newSchedules"></param>
        public void UpdateSchedules(ArrayListSlim<ScheduleBase> newSchedules)
        {
            ScheduleException exception;
            Compare2Lists<ScheduleBase> compare = new Compare2Lists<ScheduleBase>();

            if (this.modifyLock.TryEnterWriteLock(this.timeoutToStop))
            {
                try
                {
                    // Unlike UpdateActions, this compares against the live Schedules list itself,
                    // not a copy.
                    compare.Analyze(this.Schedules, newSchedules);

                    #region new schedules

                    foreach (ScheduleBase item in compare.NewListB)
                    {
                        // Each BinaryAdd goes through the Schedules list events, so a new schedule
                        // gets its lock settings, its Engine and its action wiring there.
                        this.Schedules.BinaryAdd(item);
                    }

                    #endregion
                    #region remove schedules

                    foreach (ScheduleBase item in compare.NewListA)
                    {
                        // Removal goes through the list events, which clear the schedule's
                        // actions, unhook it and set its Engine to null, so InternalRun stops
                        // launching it.
                        this.Schedules.Remove(item);
                    }

                    foreach (ScheduleBase item in compare.UnmatchedListA)
                    {
                        this.Schedules.Remove(item);
                    }

                    #endregion

                    #region insert unmatched

                    foreach (ScheduleBase item in compare.UnmatchedListB)
                    {
                        this.Schedules.BinaryAdd(item);
                    }

                    #endregion
                }
                finally
                {
                    this.modifyLock.ExitWriteLock();
                }
            }
            else
            {
                exception = new ScheduleException("Timeout to update schedules.");

                if (this.Error != null)
                {
                    this.Error(this, new EventArgs<System.Exception>(exception));
                }
            }
        }
    }
}
