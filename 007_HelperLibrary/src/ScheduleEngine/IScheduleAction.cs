/*
 * Contract for a schedulable unit of work that holds its parameters, run history, owning schedule,
 * state, ThreadStart work delegate, result, error and apartment state. It raises events when
 * enabling, state, launch and completion change, and its completion event uses the
 * RunWorkerCompleted signature. Because it is comparable and also a non-generic equality comparer,
 * actions can be sorted and matched against each other.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;

namespace HelperLibrary.ScheduleEngine
{
    public interface IScheduleAction : IComparable, System.Collections.IEqualityComparer
    {
        void DoAction();
        void InvokeAction();

        #region Properties

        ArrayListSlim<ScheduleActionParameter> ScheduleActionParameters { get; }
        ArrayListSlim<ScheduleHistoryItem> History { get; }

        int ActionID { get; set; }
        string ActionName { get; set; }
        ScheduleBase Schedule { get; set; }
        /// <summary>
        /// ScheduleID is nullable, so an action can carry no schedule id.
        /// </summary>
        int? ScheduleID { get; set; }
        bool Enabled { get; set; }

        bool IsBuiltIn { get; set; }
        DateTime? LastRuntimeStamp { get; set; }
        
        ScheduleActionState State { get; set; }
        ThreadStart ActionWork { get; set; }
        object Result { get; set; }

        bool Cancel { get; set; }
        bool IsPendingCancel { get; }
        bool ShouldRun { get; }
        object Tag { get; set; }

        Exception Error { get; }
        string TypeStr { get; }

        ApartmentState ApartmentState { get; set; }

        #endregion

        #region Events

        event EventHandler EnableChanged;
        event EventHandler StateChanged;
        event EventHandler ActionLaunched;
        event RunWorkerCompletedEventHandler ActionCompleted;

        #endregion
    }
}
