/*
 * Wraps a ThreadStart delegate as a schedulable action, run either on a new thread or on the
 * caller's thread, and guarded by its schedule, its enabled flag and its running state.
 * InternalInvokeAction drives each run: it resets Cancel and Error, then PreRunAction validates,
 * records the run in the schedule's history and sets State to Running. It then raises
 * ActionLaunched and calls the work, after which PostRunAction returns State to Idle before
 * ActionCompleted is raised with Result, Error and Cancel. Equality uses ActionID, ActionName,
 * ScheduleID and Enabled, while hashing and ordering use ActionID alone.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;



namespace HelperLibrary.ScheduleEngine {
    /// <summary>
    /// The same instance can act as an equality comparer or comparer for collections of actions;
    /// those two-argument methods read only their arguments, not this instance's fields.
    /// </summary>
    public class ScheduleAction : IScheduleAction, IComparable, IEqualityComparer, IEquatable<ScheduleAction>, IEqualityComparer<ScheduleAction>, IComparable<IScheduleAction>, IComparable<ScheduleAction>, IComparer<IScheduleAction>, IComparer<ScheduleAction> {
        private bool enabled;
        private bool cancel;
        private object result;

        private int actionID;
        private string actionName;
        private DateTime? lastRuntimeStamp;
        private System.Threading.ThreadStart actionWork;
        private ScheduleActionState state;
        private ScheduleBase scheduleBase;
        private Exception error;
        /// <summary>
        /// Holds the schedule ID while no Schedule is attached; it is copied from the schedule on
        /// assignment and cleared when Schedule is set to null.
        /// </summary>
        private int? tempScheduleID;
        private System.Threading.ApartmentState apartmentState = System.Threading.ApartmentState.MTA;

        public event EventHandler EnableChanged;
        public event EventHandler StateChanged;
        public event EventHandler ActionLaunched;
        public event RunWorkerCompletedEventHandler ActionCompleted;

        public ScheduleAction() {
        }

        public ScheduleAction(System.Threading.ThreadStart actionWork) {
            ActionWork = actionWork;
        }

        public ScheduleAction(int actionID) {
            ActionID = actionID;
        }

        public ScheduleAction(int actionID, System.Threading.ThreadStart actionWork) {
            ActionID = actionID;
            ActionWork = actionWork;
        }

        public DateTime? LastRuntimeStamp {
            get { return lastRuntimeStamp; }
            set { lastRuntimeStamp = value; }
        }

        /// <summary>
        /// Each check throws ScheduleException, so a failed check leaves State, LastRuntimeStamp
        /// and History untouched, and InternalInvokeAction records the message in Error.
        /// </summary>
        protected void PreRunAction() {
            if (Schedule == null) {
                throw new ScheduleException("The Action does not have Schedule.");
            }
            if(Schedule.Type == ScheduleType.None) {
                throw new ScheduleException("You must specify the Schedule type.");
            }
            // Rejects a second run while one is in progress, which is why InternalInvokeAction
            // keeps the running run's Cancel and Error in that case.
            if (this.State == ScheduleActionState.Running) {
                throw new ScheduleException("The Action is already running.");
            }
            if (!Enabled) {
                throw new ScheduleException("The Action is disabled.");
            }

            // Schedule was checked non-null above, so History is the schedule's list and not null
            // here; both timestamps of the entry get the same start time.
            LastRuntimeStamp = DateTime.Now;
            History.Add(new ScheduleHistoryItem(LastRuntimeStamp.Value, LastRuntimeStamp.Value));

            // Setting State raises StateChanged on the invoking thread, after the history entry
            // exists.
            this.State = ScheduleActionState.Running;
        }

        protected void PostRunAction() {
            // Only moves Running to Idle, so any other state set by a handler or by the work
            // during the run is kept.
            if (this.State == ScheduleActionState.Running) {
                this.State = ScheduleActionState.Idle;
            }
        }

        protected virtual void InternalInvokeAction() {
            bool started = false;
            // A fresh run clears the previous run's cancel request and error; while a run is in
            // progress they are left for that run, and the rejection below is chained onto its
            // Error.
            if (this.State != ScheduleActionState.Running) {
                cancel = false;
                Error = null;
            }

            try {
                PreRunAction();
                started = true;

                if (ActionLaunched != null) {
                    ActionLaunched(this, EventArgs.Empty);
                }
                if (ActionWork != null) {
                    ActionWork();
                }
            }
            catch (Exception ex) {
                // The new Exception carries only the message, with the previous Error as its inner
                // exception, so repeated rejections while running build a chain.
                Error = new Exception(ex.Message, Error);
            }

            // PostRunAction runs even after a failure in a started run, and the completion event
            // always runs, so State always leaves Running. Exceptions thrown by completion handlers
            // are only traced and never reach the caller.
            try {
                if (started) {
                    PostRunAction();
                }

                if (ActionCompleted != null) {
                    ActionCompleted(this, new RunWorkerCompletedEventArgs(Result, Error, Cancel));
                }
            }
            catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ExceptionEx.ToStringRecursive(ex));
            }
        }

        private ArrayListSlim<ScheduleActionParameter> scheduleActionParameters = new ArrayListSlim<ScheduleActionParameter>();
        public ArrayListSlim<ScheduleActionParameter> ScheduleActionParameters {
            get { return scheduleActionParameters; }
        }

        /// <summary>
        /// Returns the attached schedule's history list, or null when no schedule is attached.
        /// </summary>
        public ArrayListSlim<ScheduleHistoryItem> History {
            get {
                if (scheduleBase != null) {
                    return scheduleBase.History;
                }

                return null;
            }
        }

        public ScheduleBase Schedule {
            get { return scheduleBase; }
            set {
                scheduleBase = value;

                if(scheduleBase == null) {
                    tempScheduleID = null;
                }
                else {
                    tempScheduleID = scheduleBase.ScheduleID;
                }
            }
        }

        public System.Threading.ApartmentState ApartmentState {
            get { return apartmentState; }
            set { apartmentState = value; }
        }

        public bool Enabled {
            get {
                return enabled;
            }
            set {
                if (enabled != value) {
                    enabled = value;

                    if (EnableChanged != null) {
                        EnableChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool Cancel {
            get {
                return cancel;
            }
            set {
                cancel = value;
            }
        }

        /// <summary>
        /// True only when a cancel request is set during a Running run; the work delegate has to
        /// check it itself, since nothing here stops the thread.
        /// </summary>
        public bool IsPendingCancel {
            get {
                return cancel && state == ScheduleActionState.Running;
            }
        }

        public ScheduleActionState State {
            get {
                return state;
            }
            set {
                if (state != value) {
                    state = value;

                    if (StateChanged != null) {
                        StateChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns once the thread starts; errors surface only through Error and ActionCompleted,
        /// which run on that new thread. The apartment state has to be set before Start, as Thread
        /// requires.
        /// </summary>
        public void InvokeAction() {
            System.Threading.Thread thread = new System.Threading.Thread(InternalInvokeAction);
            thread.SetApartmentState(ApartmentState);
            thread.Name = ActionName;
            thread.Start();
        }

        /// <summary>
        /// Runs the whole sequence on the caller's thread, so every event fires there and the call
        /// returns after ActionCompleted.
        /// </summary>
        public void DoAction() {
            InternalInvokeAction();
        }

        public object Result {
            get { return result; }
            set { result = value; }
        }

        public Exception Error {
            get { return error; }
            protected set { error = value; }
        }

        public virtual int ActionID {
            get { return actionID; }
            set { actionID = value; }
        }

        public virtual string ActionName {
            get { return actionName; }
            set { actionName = value; }
        }

        public System.Threading.ThreadStart ActionWork {
            get { return actionWork; }
            set { actionWork = value; }
        }

        /// <summary>
        /// Mirrors the Enabled and Running checks of PreRunAction but not its schedule checks, so
        /// true does not guarantee a run will be accepted.
        /// </summary>
        public bool ShouldRun {
            get {
                if (!Enabled || (this.State == ScheduleActionState.Running)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// While a Schedule is attached the getter reads its ScheduleID live, so a value set then
        /// is not returned; it is overwritten when Schedule is reassigned and cleared when Schedule
        /// becomes null.
        /// </summary>
        public int? ScheduleID {
            get {
                if (Schedule != null) {
                    return Schedule.ScheduleID;
                }
                return tempScheduleID;
            }
            set {
                tempScheduleID = value;
            }
        }

        #region IComparable Members

        /// <summary>
        /// Null sorts before this action; for ActionIDs 3 and 7, 3.CompareTo(7) is negative, so the
        /// first orders first. Any other type throws ScheduleException.
        /// </summary>
        public virtual int CompareTo(object obj) {
            if (obj == null) {
                return 1;
            }

            if (!(obj is ScheduleAction)) {
                throw new ScheduleException("Invalid IScheduleAction.");
            }

            ScheduleAction valueCompare = (ScheduleAction)obj;

            return ActionID.CompareTo(valueCompare.ActionID);
        }
        #endregion

        #region IEquatable Members

        public virtual bool Equals(ScheduleAction obj) {
            return Equals(this, obj);
        }

        public override bool Equals(object obj) {
            // The type check keeps the two-argument object overload from throwing on non-action
            // objects; that overload then casts both and uses the field comparison below.
            return (obj is ScheduleAction) && this.Equals((object)this, obj);
        }

        /// <summary>
        /// The hash is based on ActionID, which Equals also compares, so equal actions hash alike.
        /// </summary>
        public override int GetHashCode() {
            return ActionID.GetHashCode();
        }

        #endregion

        #region IEqualityComparer Members

        /// <summary>
        /// Hides the static object.Equals; two nulls are equal, one null is not, and two non-null
        /// arguments that are not both ScheduleAction throw.
        /// </summary>
        public new bool Equals(object x, object y) {
            if (x == null) {
                if (y == null)
                    return true;
                else
                    return false;
            }

            if (y == null) {
                return false;
            }

            if ((x is ScheduleAction) && (y is ScheduleAction)) {
                return Equals(x as ScheduleAction, y as ScheduleAction);
            }
            else {
                throw new System.Exception("Failed to compare two elements in the array.");
            }
        }

        public int GetHashCode(object obj) {
            if (obj == null) {
                return 0;
            }
            return obj.GetHashCode();
        }

        #endregion

        #region IEqualityComparer<ScheduleAction> Members

        public bool Equals(ScheduleAction x, ScheduleAction y) {
            if (x == null) {
                if (y == null)
                    return true;
                else
                    return false;
            }

            if (y == null) {
                return false;
            }

            // All four values must match: two actions with ActionID 5 but different Enabled flags
            // are unequal, though they still hash alike. ScheduleID is an int?, so two actions
            // with no schedule ID match on that field.
            if (x.ActionID == y.ActionID
                && x.ActionName == y.ActionName
                && x.ScheduleID == y.ScheduleID
                && x.Enabled == y.Enabled) {
                return true;
            }

            return false;
        }

        public int GetHashCode(ScheduleAction obj) {
            if (obj == null) {
                return 0;
            }
            return obj.GetHashCode();
        }

        #endregion

        #region IComparable<IScheduleAction> Members

        public int CompareTo(IScheduleAction other) {
            return Compare(this, other);
        }

        #endregion

        #region IComparable<ScheduleAction> Members

        public int CompareTo(ScheduleAction other) {
            return Compare(this, other);
        }

        #endregion

        #region IComparer<IScheduleAction> Members

        /// <summary>
        /// Nulls order first: Compare(null, a) is -1 and Compare(null, null) is 0. Otherwise only
        /// ActionID decides, so actions with equal IDs compare as 0 even when Equals says they
        /// differ.
        /// </summary>
        public int Compare(IScheduleAction x, IScheduleAction y) {
            if (x == null) {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null) {
                return 1;
            }

            return x.ActionID.CompareTo(y.ActionID);
        }

        #endregion

        #region IComparer<ScheduleAction> Members

        public int Compare(ScheduleAction x, ScheduleAction y) {
            return Compare((IScheduleAction)x, (IScheduleAction)y);
        }

        #endregion

        public override string ToString() {
            // For ActionID 5 and name Backup on a plain ScheduleAction this gives "ID: 5, Name:
            // Backup, Type: ScheduleAction".
            return string.Format("ID: {0}, Name: {1}, Type: {2}", ActionID, ActionName, TypeStr);
        }

        /// <summary>
        /// Uses the runtime type name, so subclasses show their own name unless they override this.
        /// </summary>
        public virtual string TypeStr {
            get {
                return this.GetType().Name;
            }
        }

        public object Tag {
            get;
            set;
        }

        public bool IsBuiltIn {
            get;
            set;
        }
    }
}
