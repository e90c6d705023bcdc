using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Management;
using Microsoft.Win32;

namespace HelperLibrary
{
    /// <summary>
    /// Service controller allowing to read the service status more easily.
    /// </summary>
    public class AdvServiceController : ServiceController
    {
        #region Variables

        /// <summary>
        /// Worker to restart the service asynchronously.
        /// </summary>
        protected BackgroundWorker bWorker;

        #endregion


        #region Props & Events

        /// <summary>
        /// Occurs when the service startup type has been changed.
        /// </summary>
        public event EventHandler ServiceStartTypeChanged;

        /// <summary>
        /// Occurs when the asynchronous restart process is completed.
        /// </summary>
        public event RunWorkerCompletedEventHandler RestartAsyncCompleted;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor for the AdvServiceController.
        /// </summary>
        public AdvServiceController()
        {
            // Creates the worker; every constructor must call Init, or RestartAsync would fail on
            // a null worker.
            Init();
        }

        /// <summary>
        /// Constructor for the AdvServiceController.
        /// </summary>
        /// <param name="Name">The name of the service to connect to.</param>
        public AdvServiceController(string Name)
            : base(Name)
        {
            Init();
        }

        /// <summary>
        /// Constructor for the AdvServiceController.
        /// </summary>
        /// <param name="Name">The name of the service to connect to.</param>
        /// <param name="MachineName">The name of the computer on which the service exists.</param>
        public AdvServiceController(string Name, string MachineName)
            : base(Name, MachineName)
        {
            Init();
        }


        /// <summary>
        /// Initializes the instance.
        /// </summary>
        protected void Init()
        {
            // A single worker per instance, so only one asynchronous restart can run at a time.
            bWorker = new BackgroundWorker();

            bWorker.DoWork += new DoWorkEventHandler(bWorker_DoWork);
            // Completion runs on the thread that started the worker when that thread has a
            // synchronization context, so handlers can touch UI.
            bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bWorker_RunWorkerCompleted);
        }

        #endregion


        #region Getters & Setters

        /// <summary>
        /// Gets the control's Status property as a string.
        /// </summary>
        public string StatusStr
        {
            get
            {
                // Status is the cached value from the last Refresh, so this text can lag behind
                // the real service state.
                switch (Status)
                {
                    case ServiceControllerStatus.ContinuePending:
                        return "Continue Pending";

                    case ServiceControllerStatus.PausePending:
                        return "Pause Pending";

                    case ServiceControllerStatus.Paused:
                        return "Paused";

                    case ServiceControllerStatus.Running:
                        return "Running";

                    case ServiceControllerStatus.StartPending:
                        return "Start Pending";

                    case ServiceControllerStatus.StopPending:
                        return "Stop Pending";

                    case ServiceControllerStatus.Stopped:
                        return "Stopped";

                    default:
                        // Any status outside the seven known values yields an empty string instead
                        // of throwing.
                        return string.Empty;
                }
            }
        }


        /// <summary>
        /// Gets or sets the service startup type.
        /// </summary>
        public ServiceStartupType ServiceStartupType
        {
            get
            {
                object val;

                try
                {
                    // Registry.GetValue returns null when the key or the Start value is missing,
                    // which maps to ServiceStartupType.Null below.
                    val = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\" + ServiceName, "Start", null);
                }
                catch (InvalidOperationException)
                {
                    // The service may no longer exist
                    return ServiceStartupType.Null;
                }

                // The cast assumes Start is stored as a DWORD whose numbers match the
                // ServiceStartupType members; a value of another type would throw on unboxing.
                return (val != null) ? (ServiceStartupType)val : ServiceStartupType.Null;
            }
            set
            {
                // Service startup type not changed
                if (value == ServiceStartupType)
                {
                    return;
                }

                // Writes HKLM directly, which needs administrative rights; on failure the
                // exception propagates and no start, stop or event follows.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\" + ServiceName, "Start", Convert.ToInt32(value), RegistryValueKind.DWord);
                // The registry is written first, so Start in the Automatic case runs after the new
                // type is stored.
                AfterServiceStartupTypeChange(value);

                if (ServiceStartTypeChanged != null)
                {
                    ServiceStartTypeChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Starts or stops the service after changing the startup type.
        /// </summary>
        /// <param name="t">The new startup type.</param>
        protected void AfterServiceStartupTypeChange(ServiceStartupType t)
        {
            switch (t)
            {
                case ServiceStartupType.Automatic:
                    // Waits for a pending stop to finish so that Start is not sent to a service
                    // still stopping; WaitForStatus has no timeout and can block indefinitely.
                    if (Status == ServiceControllerStatus.StopPending)
                    {
                        WaitForStatus(ServiceControllerStatus.Stopped);
                    }

                    if (Status == ServiceControllerStatus.Stopped)
                    {
                        // Switching to Automatic also starts the service now, without waiting for
                        // the next boot.
                        Start();
                    }
                    break;
                case ServiceStartupType.Disabled:
                    if (Status == ServiceControllerStatus.StartPending)
                    {
                        // Waits for a pending start to finish, since Stop on a service that is
                        // still starting may fail.
                        WaitForStatus(ServiceControllerStatus.Running);
                    }

                    if (Status == ServiceControllerStatus.Running)
                    {
                        // Switching to Disabled also stops the running service; Manual and other
                        // types leave the current state alone.
                        Stop();
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion


        #region Receivers

        /// <summary>
        /// Occurs when the asynchronous execution is completed.
        /// </summary>
        private void bWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Refreshes the cached Status after the background restart so callers read the new
                // state.
                Refresh();

                // And also notify the subscribers
                if (RestartAsyncCompleted != null)
                {
                    // e.Error carries any exception thrown by InternalRestart in DoWork;
                    // exceptions raised by subscribers here are swallowed by the catch below.
                    RestartAsyncCompleted(this, e);
                }
            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// Occurs when the asynchronous execution starts.
        /// </summary>
        private void bWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A null argument, as passed by the parameterless RestartAsync, becomes an empty array
            // so Start(string[]) gets a valid list.
            InternalRestart((e.Argument != null) ? (string[])e.Argument : new string[] { });
        }

        #endregion


        #region Methods

        /// <summary>
        /// Restarts the service asynchronously.
        /// </summary>
        public void RestartAsync()
        {
            // A call while a restart is running is ignored silently instead of throwing from
            // RunWorkerAsync.
            if (!bWorker.IsBusy)
            {
                bWorker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Restarts the service asynchronously.
        /// </summary>
        /// <param name="parameters">Sets parameters passed to OnStart. When you call Start from Service Control Manager, it does not provide a way to specify start arguments for the service. Therefore, the arguments list will always be empty when ServiceController is used.</param>
        public void RestartAsync(string[] parameters)
        {
            if (!bWorker.IsBusy)
            {
                bWorker.RunWorkerAsync(parameters);
            }
        }


        /// <summary>
        /// Restarts the service.
        /// </summary>
        public void Restart()
        {
            InternalRestart(new string[] { });
        }

        /// <summary>
        /// Restarts the service.
        /// </summary>
        /// <param name="parameters">Sets parameters passed to OnStart. When you call Start from Service Control Manager, it does not provide a way to specify start arguments for the service. Therefore, the arguments list will always be empty when ServiceController is used.</param>
        public void Restart(string[] parameters)
        {
            InternalRestart(parameters);
        }


        /// <summary>
        /// Restarts the service.
        /// </summary>
        /// <param name="parameters">Sets parameters passed to OnStart. When you call Start from Service Control Manager, it does not provide a way to specify start arguments for the service. Therefore, the arguments list will always be empty when ServiceController is used.</param>
        protected void InternalRestart(string[] parameters)
        {
            // Stop and wait until the service is stopped
            Stop();
            // Stop only sends the request; waiting for Stopped is needed because Start on a
            // service still stopping fails. There is no timeout.
            WaitForStatus(ServiceControllerStatus.Stopped);

            // And refresh the state
            Refresh();

            // Start the service
            Start(parameters);
        }

        #endregion
    }
}
