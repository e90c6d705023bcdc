/*
 * Runs one synchronization between the local database and the server on a BackgroundWorker, and
 * lets callers ask for more runs while one is under way. SynchronizeAsync queues a run mode and
 * either starts the worker or sets the resync flag that keeps the worker loop going. Each pass
 * logs in when needed, checks server time and uploads local changes as one server batch, then
 * resets the local sync flags. A Full pass then fetches fourteen server tables into the holder
 * lists, downloads pictures and rewrites local tables through Compare2Lists. Between steps the
 * pass checks resync and the queued modes so it can give way to a newer Full request, and it
 * reports progress and completion through events or Trace.
 */
using JalvoBex.BasicData;
using GlobalLibrary;
using HelperLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace JalvoBex {
    /// <summary>
    /// Owns one worker, one DAServer and one DALocal, plus the holder lists that carry server rows
    /// from GetServerTables to the local update steps; Dispose releases the worker and the server
    /// access.
    /// </summary>
    public class SyncEngine : IDisposable {
        
        #region Public Properties

        /// <summary>
        /// Returns the list filled from result table 11 of the last successful Full fetch, and it
        /// is empty before that. GetServerTables assigns a new list, so a reference taken earlier
        /// keeps the older rows, while a failed fetch or Dispose clears the current list in place.
        /// </summary>
        public List<BDVersions> ServerVersions {
            get { return serverVersions; }
        }

        #endregion Public Properties

        #region Progress Related

        /// <summary>
        /// Holds the percentage from the last ReportProgress call that gave one, so message-only
        /// calls repeat it; SynchronizeAsync resets it to 0 before it starts the worker.
        /// </summary>
        private int lastProgressPercentage;
        /// <summary>
        /// Raised straight from ReportProgress inside DoWork, not through
        /// BackgroundWorker.ReportProgress, so handlers run on the worker's thread.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// Forwarded from the worker's RunWorkerCompleted; handlers get the worker's event args,
        /// including any exception thrown during the passes in e.Error.
        /// </summary>
        public event RunWorkerCompletedEventHandler SynchronizationCompleted;

        #endregion Progress Related

        #region Private Members

        /// <summary>
        /// Set by SynchronizeAsync when a request arrives while the worker is busy, cleared at the
        /// start of each pass, and tested between steps and as the loop condition in
        /// BWorker_DoWork.
        /// </summary>
        private bool resync;

        private BackgroundWorker bWorker = new BackgroundWorker();
        /// <summary>
        /// Run modes that SynchronizeAsync pushes and that each pass takes with Pop; the entries
        /// that remain decide whether a running pass gives way to a Full resync.
        /// </summary>
        private ArrayListSlim<SyncEngineRunMode> nextRunModeList = new ArrayListSlim<SyncEngineRunMode>(true, 100);
        private DAServer daServer = new DAServer();
        private DALocal daLocal = new DALocal(null);
        /// <summary>
        /// Local statements that reset sync-required flags, collected by the upload helpers while
        /// they build server statements and run only after the server batch.
        /// </summary>
        private List<string> pendingLocalSyncQueries = new List<string>();

        #endregion Private Members
    
        #region Temporary Holder

        /// <summary>
        /// The holder lists from here through serverDevices are each replaced by GetServerTables on
        /// a successful fetch and read by DownloadPictures, UpdateLocalStaticTables and
        /// UpdateLocalChangedTables in the same pass.
        /// </summary>
        private List<BDStatusTypes> serverStatusTypes = new List<BDStatusTypes>();
        private List<BDGroup> serverGroups = new List<BDGroup>(); 
        private List<BDLocation> serverLocations = new List<BDLocation>();
        private List<BDStatus> serverStatuses = new List<BDStatus>();
        private List<BDUsersStatuses> serverUsersStatuses = new List<BDUsersStatuses>();
        private List<BDDataTypeFormats> serverDataTypeFormats = new List<BDDataTypeFormats>();
        private List<BDCustomColumns> serverCustomColumns = new List<BDCustomColumns>();
        private List<BDRollCallViews> serverRollCallViews = new List<BDRollCallViews>();
        private List<BDRollCallHeaders> serverRollCallHeaders = new List<BDRollCallHeaders>();
        private List<BDRollCallDetails> serverRollCallDetails = new List<BDRollCallDetails>();
        private List<BDUserTypes> serverUserTypes = new List<BDUserTypes>();
        private List<BDVersions> serverVersions = new List<BDVersions>();
        private List<BDAccessControlCredential> serverCredentials = new List<BDAccessControlCredential>();
        private List<BDDevices> serverDevices = new List<BDDevices>();
        
        #endregion Temporary Holder

        #region Constructor

        /// <summary>
        /// RunMode starts as Full; the worker handlers are hooked once here and unhooked in
        /// Dispose.
        /// </summary>
        public SyncEngine() {
            this.RunMode = SyncEngineRunMode.Full;
            this.bWorker.DoWork += BWorker_DoWork;
            this.bWorker.RunWorkerCompleted += BWorker_RunWorkerCompleted;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Mode of the pass that is running; BWorker_DoWork sets it at the start of each pass from
        /// the queue.
        /// </summary>
        public SyncEngineRunMode RunMode { get; protected set; }

        #endregion Public Properties

        #region Event Handlers

        /// <summary>
        /// With no subscriber, a failed run is only traced through ToStringRecursive, and a
        /// successful one leaves no trace here; a subscriber has to check e.Error itself, which
        /// holds for example the PException from Login.
        /// </summary>
        protected virtual void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (SynchronizationCompleted != null) {
                SynchronizationCompleted(this, e);
            } else {
                if (e.Error != null) {
                    Trace.WriteLine("[SyncEngine]: " + e.Error.ToStringRecursive());
                }
            }
        }

        /// <summary>
        /// Each loop iteration is one pass. A continue jumps to the while test, where resync is
        /// still true, so the abandoned pass is followed at once by a new one that pops the queued
        /// modes again.
        /// </summary>
        protected virtual void BWorker_DoWork(object sender, DoWorkEventArgs e) {
            do {
                // Defaults to Full when the queue is empty, for example on a resync whose request
                // was already used up.
                this.RunMode = SyncEngineRunMode.Full;
                resync = false;
                if (nextRunModeList.Count > 0) {
                    RunMode = nextRunModeList.Pop();
                }
                // A queued Full always wins. Example: the queue holds Full and
                // UploadLocalChangesToServerOnly; whichever Pop returns, RunMode ends as Full and
                // the queue is cleared. Two upload-only entries leave one in the queue for a later
                // pass.
                if (nextRunModeList.Count > 0) {
                    if (RunMode == SyncEngineRunMode.Full) {
                        nextRunModeList.Clear();
                    } else {
                        if (nextRunModeList.Contains(SyncEngineRunMode.Full)) {
                            RunMode = SyncEngineRunMode.Full;
                            nextRunModeList.Clear();
                        }
                    }
                }
                Trace.WriteLine(string.Format("Sync Engine has started with RunMode= {0}", RunMode));
                ReportProgress("Validating user credential...", 10);
                // Logs in only when there is no session or the settings changed since the last
                // login; a failed login throws and ends the whole worker run.
                if (CheckLoginRequired())
                    Login();
                // A request that arrived during the step above and queued a Full abandons this
                // pass before the next step starts.
                if (resync && nextRunModeList.Contains(SyncEngineRunMode.Full)) {
                    continue;
                }
                ReportProgress("Checking Server Time...", 18);
                // Static check on DAServer; it runs on every pass, before any upload.
                DAServer.CheckSystemTime();
                if (resync && nextRunModeList.Contains(SyncEngineRunMode.Full)) {
                    continue;
                }
                ReportProgress("Uploading local changes to the server...", 20);
                // Runs in every mode, so an upload-only request still sends all pending local
                // changes.
                UploadLocalChangesToServer();
                if (resync && nextRunModeList.Contains(SyncEngineRunMode.Full)) {
                    continue;
                }
                // Only a Full pass fetches server data and rewrites local tables; any other mode
                // goes straight to the final report.
                if (RunMode == SyncEngineRunMode.Full) {
                    ReportProgress("Fetching server data...", 40);
                    GetServerTables();
                    // After each Full step, SkipCurrentSyncForFullResync may end this pass so that
                    // a newer request runs instead.
                    if (SkipCurrentSyncForFullResync())
                        continue;
                    ReportProgress("Downloading pictures...", 60);
                    // Runs before the local tables are updated, because a failed download clears
                    // the picture location on the server holder rows that UpdateLocalChangedTables
                    // then compares.
                    DownloadPictures(serverUsersStatuses);
                    if (SkipCurrentSyncForFullResync())
                        continue;
                    ReportProgress("Updating local data...", 70);
                    UpdateLocalStaticTables();
                    if (SkipCurrentSyncForFullResync())
                        continue;
                    ReportProgress("Updating local data...", 80);
                    UpdateLocalChangedTables();
                    if (SkipCurrentSyncForFullResync())
                        continue;
                    // Recorded only once both local update steps have finished, so an abandoned or
                    // failed pass leaves the previous date.
                    DASettings.LastSynchDate = DateTime.Now;
                    ReConfigureInputDeviceListernerSettings();
                    if (SkipCurrentSyncForFullResync())
                        continue;
                }
                // When resync was set during the pass and no skip happened, the final 100 report
                // is still sent and the loop then runs another pass.
                if (RunMode == SyncEngineRunMode.UploadLocalChangesToServerOnly)
                    ReportProgress("Uploaded local changes to the server.", 100);
                else
                    ReportProgress("Synchronization completed successfully.", 100);
            } while (resync);
        }

        /// <summary>
        /// Returns true to abandon the current Full pass. With no new request it returns false. A
        /// queued Full returns true. A queued upload-only request is served at once by uploading,
        /// then a Full is pushed so the next pass is a complete one, because the upgrade at the
        /// start of a pass turns it into Full whichever entry Pop returns. In any other case it
        /// returns false, and resync stays true so another pass follows this one.
        /// </summary>
        private bool SkipCurrentSyncForFullResync() {
            if (!resync)
                return false;
            if (nextRunModeList.Contains(SyncEngineRunMode.Full)) {
                return true;
            }
            if (nextRunModeList.Contains(SyncEngineRunMode.UploadLocalChangesToServerOnly)) {
                UploadLocalChangesToServer();
                nextRunModeList.Push(SyncEngineRunMode.Full);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only when an input module is selected, meaning a value above 0. It re-reads the
        /// local device rows after the sync and keeps the selection only while the matching device
        /// still exists with CurrentValue set; otherwise all three settings are reset. Example:
        /// module 5 is selected and no row has DeviceSys 5, so the module and port become -1 and
        /// the address becomes empty.
        /// </summary>
        private void ReConfigureInputDeviceListernerSettings() {
            if (DASettings.InputSelectedModule > 0) {
                var device = daLocal.LoadSQL<BDDevices>(daLocal.GetDevicesQuery(false)).FirstOrDefault(d => d.DeviceSys == DASettings.InputSelectedModule);

                if (device != null && device.CurrentValue) {
                    // The device is known to be non-null here, so the settings simply take the
                    // row's DeviceSys, Port and IPAddress.
                    DASettings.InputSelectedModule = device?.DeviceSys ?? -1;
                    DASettings.InputSelectedPort = device?.Port ?? -1;
                    DASettings.InputSelectedDeviceIpAddress = device?.IPAddress;
                } else {
                    DASettings.InputSelectedModule = -1;
                    DASettings.InputSelectedPort = -1;
                    DASettings.InputSelectedDeviceIpAddress = "";
                } 
            }
        }

        /// <summary>
        /// Builds one server statement that records this machine for the organization and returns
        /// it as a one-item list to join the upload batch.
        /// </summary>
        private List<string> UpdateDeviceSyncHistoryTable() {
            var result = new List<string>();
            int organizationSys = DASettings.OrganizationSys;


            // Takes the first interface that is up and not loopback, in enumeration order; with
            // none, macAddress is null. The physical address is rendered as hex digits with no
            // separators.
            var macAddress = (from nic in NetworkInterface.GetAllNetworkInterfaces()
                              where nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                              select nic.GetPhysicalAddress().ToString()).FirstOrDefault();
            string machineName = Environment.MachineName;
            string machineIPs = GetMachineIPs();
            result.Add(daServer.InsertUpdateDeviceSyncHistory(organizationSys, macAddress, machineName, machineIPs));

            return result;
        }

        /// <summary>
        /// Queues a server insert or update for each local IoT device whose CurrentValue is set.
        /// Devices with IotDeviceSys 0 are kept aside so that their local rows can be linked to a
        /// server IoT device of the same name, port and IP address.
        /// </summary>
        private List<string> UpdateIotDeviceSyncTable()
        {
            var result = new List<string>();
            var tempLocalDevicesToBeInsertedInServer = new List<BDDevices>();
            int organizationSys = DASettings.OrganizationSys;

            var localIotDevices = daLocal.LoadSQL<BDDevices>(daLocal.GetDevicesQuery(true));
            foreach (var localIotDevice in localIotDevices)
            {
                if (localIotDevice.CurrentValue)
                {
                    result.Add(daServer.InsertUpdateIotDeviceSync(localIotDevice.IotDeviceSys, organizationSys, localIotDevice.DeviceName, localIotDevice.Port, localIotDevice.IpAddress, localIotDevice.CurrentValue));
                    // IotDeviceSys 0 marks a local device that has no server id yet; it is still
                    // sent in the upsert above and also kept for the matching below.
                    if(localIotDevice.IotDeviceSys == 0)
                    {
                        tempLocalDevicesToBeInsertedInServer.Add(localIotDevice);
                    }
                }
            }

            // The server list is read now, before UploadLocalChangesToServer sends the batch, so
            // it holds the devices the server had from earlier uploads.
            var serverIotDevicesDateSet = daServer.LoadSQL(daServer.GetIotDevicesQuery(DASettings.OrganizationSys), true);
            if (serverIotDevicesDateSet != null && serverIotDevicesDateSet.Tables != null && serverIotDevicesDateSet.Tables.Count > 0)
            {
                var serverIotDevices = serverIotDevicesDateSet.Tables[0].ToList<BDDevices>(false);
                var result2 = new List<string>();
                foreach (var tempLocalDevice in tempLocalDevicesToBeInsertedInServer)
                {
                    // Compares the server device's IOTDeviceName with the local Name, together
                    // with Port and IPAddress; the first matching server row wins.
                    var sameExistingIotDevice = serverIotDevices.FirstOrDefault(sd => sd.IOTDeviceName == tempLocalDevice.Name && sd.Port == tempLocalDevice.Port && tempLocalDevice.IPAddress == sd.IPAddress);
                    if(sameExistingIotDevice != null)
                    {
                        // Builds a local statement that writes the server's IotDeviceSys into the
                        // local row with this DeviceSys.
                        result2.Add(daLocal.GetIotDeviceSysUpdateQuery(tempLocalDevice.DeviceSys, sameExistingIotDevice.IotDeviceSys));
                    }
                }
                // These local id updates run right away through daLocal, unlike the flag resets,
                // which wait for the server batch.
                if (result2.Count > 0)
                    daLocal.LoadSQL(result2);
            }

            return result;
        }

        /// <summary>
        /// Resolves this host's addresses through DNS and joins those without a colon with ", ".
        /// Every IPv6 address has a colon in its text form, so only IPv4 addresses remain. Example:
        /// two IPv4 addresses and one IPv6 address give "a, b" with the two IPv4 addresses in DNS
        /// order; no match gives an empty string.
        /// </summary>
        public static string GetMachineIPs()
        {
            IPAddress[] HostIP;
            string HostName;

            HostName = Dns.GetHostName(); 

            HostIP = Dns.GetHostAddresses(HostName); 

            string machineIPs = string.Empty;
            if (HostIP.Length > 0)
            {
                for (int i = 0; i < HostIP.Length; i++)
                {
                    if (!HostIP[i].IsIPv6LinkLocal && !HostIP[i].IsIPv6Multicast && !HostIP[i].IsIPv6SiteLocal && !HostIP[i].ToString().Contains(":"))
                    {
                        // Adds the separator before every address except the first kept one, so
                        // the result has no trailing comma.
                        if (machineIPs != string.Empty)
                            machineIPs += ", ";

                        machineIPs += HostIP[i].ToString();
                    }
                }
            }

            return machineIPs;
        }

        /// <summary>
        /// Reports progress to the listeners, or traces it when none is attached.
        /// </summary>
        protected void ReportProgress(string message, int? progressPercentage = null) {
            // A null percentage keeps the previous value; for example, a call with 40 followed by
            // a message-only call reports 40 both times.
            if (progressPercentage != null) {
                lastProgressPercentage = progressPercentage.Value;
            }
            if (ProgressChanged != null) {
                this.ProgressChanged(this, new ProgressChangedEventArgs(lastProgressPercentage, message));
            } else {
                Trace.WriteLine(string.Format("[SyncEngine]: Progress: {0}, Message: {1}", lastProgressPercentage, message));
            }
        }

        /// <summary>
        /// The Current* properties take the settings before the check, so they hold the last
        /// attempted values even when the login fails. A null CurrentUser after LoginCheck is
        /// treated as a failure and throws, which ends the worker run. On success, the
        /// organization, user, server time zone offset and healthcare flag (null becomes false) are
        /// copied into settings and the app is marked as connected.
        /// </summary>
        protected virtual void Login() {
            this.CurrentServer = DASettings.WebServiceAddress;
            this.CurrentUsername = DASettings.AdminUserName;
            this.CurrentPassword = DASettings.AdminPassword;
            this.daServer.Init(DASettings.WebServiceAddress);
            this.daServer.LoginCheck(DASettings.AdminUserName, DASettings.AdminPassword, DASettings.WebServiceAddress, false);
            if (daServer.CurrentUser == null) {
                throw new PException("Invalid User Name or Password.");
            }
            DASettings.OrganizationSys = daServer.CurrentUser.OrganizationSys;
            DASettings.UserSys = daServer.CurrentUser.UserSys;
            DASettings.ServerTimeZoneOffSet = daServer.CurrentUser.ServerTimeZoneOffset;
            DASettings.HealthCare = daServer.CurrentUser.Healthcare ?? false;
            DASettings.Disconnected = false;
        }

        public bool IsBusy {
            // Reports false after Dispose, when the worker field is null.
            get { if(this.bWorker == null) return false; return bWorker.IsBusy; }
        }

        /// <summary>
        /// Every call queues its mode. RunWorkerAsync throws when the worker is already busy, so a
        /// busy engine only sets resync; the running loop then sees the queued mode at its next
        /// check or its next pass.
        /// </summary>
        public void SynchronizeAsync(SyncEngineRunMode runMode = SyncEngineRunMode.Full) {
            this.nextRunModeList.Push(runMode);
            if (this.IsBusy) {
                resync = true;
            } else {
                lastProgressPercentage = 0;
                bWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// All server statements from the helpers go out in one batch, and the helpers build them
        /// in this order. The helpers' local statements that reset the sync-required flags run
        /// after this batch has been sent.
        /// </summary>
        protected virtual void UploadLocalChangesToServer() {
            var resultQueries = new List<string>();
            // Cleared first so that resets collected by an earlier upload, including one made from
            // SkipCurrentSyncForFullResync, do not run again.
            pendingLocalSyncQueries.Clear();
            resultQueries.AddRange(UploadRollCallChangesToServer());
            resultQueries.AddRange(UploadLocalUserGroupsChangesToServer());
            resultQueries.AddRange(UploadRollCallViewChangesToServer());
            resultQueries.AddRange(UpdateDeviceSyncHistoryTable());
            resultQueries.AddRange(UpdateIotDeviceSyncTable());
            daServer.LoadSQL(resultQueries, false, true);
            // Runs only after the server batch call returns; if that call throws, the flags stay
            // set and the same rows are uploaded again next time.
            daLocal.ExecuteNonQuery(pendingLocalSyncQueries);
        }

        /// <summary>
        /// For each local user flagged for sync, it queues the group change and the location
        /// change, and blank statements are skipped. The local flags are reset by
        /// UploadLocalChangesToServer after the server batch is sent.
        /// </summary>
        private List<string> UploadLocalUserGroupsChangesToServer() {
            var resultQueries = new List<string>();
            var executeQueries = new List<string>();
            foreach (var localUserGroups in daLocal.LoadSQL<BDUsersStatuses>(daLocal.GetUsersStatusesQuery(syncRequired: true))) {
                var deleteInsertQuery = daServer.ChangeUserGroupsQuery(localUserGroups, DASettings.UserSys);
                if (!string.IsNullOrWhiteSpace(deleteInsertQuery))
                    resultQueries.Add(deleteInsertQuery);

                var deleteInsertStatusQuery = daServer.ChangeLocationQuery(localUserGroups, DASettings.UserSys);
                if (!string.IsNullOrWhiteSpace(deleteInsertStatusQuery))
                    resultQueries.Add(deleteInsertStatusQuery);

                // The flag reset is queued even when both server statements are blank, so such a
                // row stops being picked up.
                executeQueries.Add(daLocal.UpdateUsersStatusesSyncRequiredQuery(localUserGroups.ContactSys, false));
            }
            pendingLocalSyncQueries.AddRange(executeQueries);
            return resultQueries;
        }

        /// <summary>
        /// Reads the local roll call views, as selected by the query with its last argument set to
        /// true, together with all local view filters in one LoadSQL call, and converts the two
        /// tables in parallel. For each view it queues an upsert, then a delete of all the view's
        /// server filters, then an insert for each local filter, so the server ends with exactly
        /// the local filter set. It also queues a local flag reset keyed by the view id and its
        /// DateUpdated.
        /// </summary>
        protected virtual List<string> UploadRollCallViewChangesToServer() {
            var result = new List<string>();
            List<BDRollCallViews> localRCViews = new List<BDRollCallViews>();
            List<BDRollCallViewFilters> localRCVFilters = new List<BDRollCallViewFilters>();
            //
            //  Read Local DB
            //
            List<Task> tasks = new List<Task>();
            List<string> queries = new List<string>();
            queries.Add(daLocal.GetRollCallViewsQuery(null, null, null, null, null, null, true));
            queries.Add(daLocal.GetRollCallViewFiltersQuery(null, null, null, null));
            using (DataSet ds = daLocal.LoadSQL(queries)) {
                // With no result tables both lists stay empty, so nothing is uploaded and no flags
                // are reset.
                if (ds != null && ds.Tables.Count > 0) {
                    tasks.Add(Task.Factory.StartNew(() => {
                        localRCViews = ds.Tables[0].ToList<BDRollCallViews>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        localRCVFilters = ds.Tables[1].ToList<BDRollCallViewFilters>(false);
                    }));
                    // Waits inside the using block so that the dataset is not disposed while a
                    // conversion still reads it.
                    Task.WaitAll(tasks.ToArray());
                }
            }
            queries.Clear();

            foreach (var item in localRCViews) {
                result.Add(daServer.InsertUpdateRollCallViewsQuery(item));
                // The filter query is not limited to one view, so the filters are matched to each
                // view in memory by RollCallViewSys.
                var rcViewFilters = localRCVFilters.Where(x => x.RollCallViewSys == item.RollCallViewSys).ToList();
                result.Add(daServer.DeleteRollCallViewFiltersQuery(null, item.RollCallViewSys));
                foreach (var rcViewFilter in rcViewFilters) {
                    result.Add(daServer.InsertUpdateRollCallViewFiltersQuery(rcViewFilter));
                }
                queries.Add(daLocal.UpdateRollCallViewSyncRequiredQuery(item.RollCallViewSys, item.DateUpdated, false));
            }

            pendingLocalSyncQueries.AddRange(queries);
            return result;
        }

        /// <summary>
        /// Same shape as the view upload, for roll call headers, details and filters. The headers
        /// and their filter replacement come first in the result, then the details, so on the
        /// server a detail's header is upserted earlier in the batch when both changed.
        /// </summary>
        protected virtual List<string> UploadRollCallChangesToServer() {
            var result = new List<string>();
            List<BDRollCallHeaders> localRCHeaders = new List<BDRollCallHeaders>();
            List<BDRollCallDetails> localRCDetails = new List<BDRollCallDetails>();
            List<BDRollCallFilters> localRCFilters = new List<BDRollCallFilters>();
            //
            //  Read Local DB
            //
            List<Task> tasks = new List<Task>();
            List<string> queries = new List<string>();
            queries.Add(daLocal.GetRollCallHeadersQuery(null, null, null, null, null, null, null, null, null, null, true));
            queries.Add(daLocal.GetRollCallDetailsQuery(null, null, null, null, true));
            queries.Add(daLocal.GetRollCallFiltersQuery(null, null, null, null));
            using (DataSet ds = daLocal.LoadSQL(queries)) {
                if (ds != null && ds.Tables.Count > 0) {
                    tasks.Add(Task.Factory.StartNew(() => {
                        localRCHeaders = ds.Tables[0].ToList<BDRollCallHeaders>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        localRCDetails = ds.Tables[1].ToList<BDRollCallDetails>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        localRCFilters = ds.Tables[2].ToList<BDRollCallFilters>(false);
                    }));
                    Task.WaitAll(tasks.ToArray());
                }
            }
            queries.Clear();

            foreach (var item in localRCHeaders) {
                result.Add(daServer.InsertUpdateRollCallHeadersQuery(item));
                queries.Add(daLocal.UpdateRollCallHeaderSyncRequiredQuery(item.RollCallHeaderSys, item.DateUpdated, false, false));
                var rcFilters = localRCFilters.Where(x => x.RollCallHeaderSys == item.RollCallHeaderSys).ToList();
                result.Add(daServer.DeleteRollCallFiltersQuery(null, item.RollCallHeaderSys));
                foreach (var rcFilter in rcFilters) {
                    result.Add(daServer.InsertUpdateRollCallFiltersQuery(rcFilter));
                }
            }
            foreach (var item in localRCDetails) {
                bool touchCompositeRC = false;
                // Marks details updated within 30 seconds of now, in either direction. Example:
                // DateUpdated 10 s ago gives |-10| < 30 and so true; 45 s ago gives false.
                if (Math.Abs((item.DateUpdated - DateTime.Now).TotalSeconds) < 30)
                    touchCompositeRC = true;
                var rcHeader = localRCHeaders.Find(x => x.RollCallHeaderSys == item.RollCallHeaderSys);
                // Calculation is requested unless this detail's header is among the uploaded
                // headers and has FilterSettingsChanged set; a detail whose header was not
                // uploaded always gets true.
                bool calculate = rcHeader == null || rcHeader.FilterSettingsChanged == false;
                result.Add(daServer.InsertUpdateRollCallDetailsQuery(item, touchCompositeRC, calculate));
                queries.Add(daLocal.UpdateRollCallDetailSyncRequiredQuery(item.RollCallDetailSys, item.DateUpdated, false));
            }
            // Added after every flag reset, so the cleanup runs last in the local batch.
            queries.Add(daLocal.CleanUpRollCallsQuery());

            pendingLocalSyncQueries.AddRange(queries);
            return result;
        }

        /// <summary>
        /// Applies one table's differences at once, so each table's statements run in their own
        /// local batch; a table with no differences runs nothing.
        /// </summary>
        protected virtual void UpdateTable<T>(List<T> serverItems, string localSelectQuery, QueryActionDelegate<T> localInsertUpdateDelegate, QueryActionDelegate<T> localDeleteDelegate) 
            where T : class {
            
            List<string> queries = Compare2Lists<T>(serverItems, localSelectQuery, localInsertUpdateDelegate, localDeleteDelegate);
            if (queries.Count > 0)
                daLocal.ExecuteNonQuery(queries);
        }


        /// <summary>
        /// Loads the local rows with the given query and compares them with the server rows, local
        /// as list A and server as list B. A fresh T, which needs a parameterless constructor,
        /// serves as both comparer and equality comparer, so the casts require T to implement both.
        /// It returns statements without running them.
        /// </summary>
        protected virtual List<string> Compare2Lists<T>(List<T> serverItems, string localSelectQuery, QueryActionDelegate<T> localInsertUpdateDelegate, QueryActionDelegate<T> localDeleteDelegate) where T : class {
            var result = new List<string>();
            var compare2Lists = new Compare2Lists<T>();
            var localItems = new List<T>();
            var itemComparerEqualityComparer = Activator.CreateInstance<T>();
            localItems = daLocal.LoadSQL<T>(localSelectQuery);
            compare2Lists.Analyze((ICollection<T>)localItems, serverItems, (IComparer<T>)itemComparerEqualityComparer, (IEqualityComparer)itemComparerEqualityComparer);

            // Rows in NewListA get delete statements, except those still flagged SyncRequired, so
            // local changes that are not yet uploaded survive the comparison.
            foreach (var itemA in compare2Lists.NewListA) {
                var bdSyncItem = itemA as IBDSyncItem;
                if ((bdSyncItem != null) && (bdSyncItem.SyncRequired == true)) {
                    continue;
                }
                result.Add(localDeleteDelegate(itemA));
            }
            // Rows in NewListB and UnmatchedListB both get the insert-or-update statement built
            // from the server row.
            foreach (var itemB in compare2Lists.NewListB) {
                result.Add(localInsertUpdateDelegate(itemB));
            }
            foreach (var itemB in compare2Lists.UnmatchedListB) {
                result.Add(localInsertUpdateDelegate(itemB));
            }

            return result;
        }

        /// <summary>
        /// The eight tables are applied one after another, each in its own batch, so an exception
        /// in a later table leaves the earlier ones already updated.
        /// </summary>
        protected virtual void UpdateLocalStaticTables() {
            UpdateTable<BDStatusTypes>(serverStatusTypes, daLocal.GetStatusTypesQuery(currentValue: 1), daLocal.InsertUpdateStatusTypesQuery, daLocal.DeleteStatusTypesQuery);
            UpdateTable<BDUserTypes>(serverUserTypes, daLocal.GetUserTypesQuery(), daLocal.InsertUpdateUserTypesQuery, daLocal.DeleteUserTypesQuery);
            UpdateTable<BDDataTypeFormats>(serverDataTypeFormats, daLocal.GetDataTypeFormatsQuery(), daLocal.InsertUpdateDataTypeFormatsQuery, daLocal.DeleteDataTypeFormatsQuery);
            UpdateTable<BDGroup>(serverGroups, daLocal.GetGroupsQuery(), daLocal.InsertUpdateGroupsQuery, daLocal.DeleteGroupsQuery);
            UpdateTable<BDLocation>(serverLocations, daLocal.GetLocationsQuery(), daLocal.InsertUpdateLocationsQuery, daLocal.DeleteLocationsQuery);
            UpdateTable<BDStatus>(serverStatuses, daLocal.GetStatusesQuery(currentValue: 1), daLocal.InsertUpdateStatusesQuery, daLocal.DeleteStatusesQuery);
            UpdateTable<BDCustomColumns>(serverCustomColumns, daLocal.GetCustomColumnsQuery(null, true), daLocal.InsertUpdateCustomColumnsQuery, daLocal.DeleteCustomColumnsQuery);
            UpdateTable<BDAccessControlCredential>(serverCredentials, daLocal.GetAccessControlCredentialsQuery(), daLocal.InsertUpdateAccessControlCredentialsQuery, daLocal.DeleteAccessControlCredentialsQuery);
        }

        /// <summary>
        /// Runs the five comparisons in parallel and then applies all their statements in one local
        /// batch, in task order. WaitAll surfaces any task's exception as an AggregateException,
        /// and then no statement runs.
        /// </summary>
        protected virtual void UpdateLocalChangedTables() {
            var result = new List<string>();
            //
            //  Compare 2 Lists of each changed table
            //

            var tasks = new List<Task<List<string>>> {
                Task.Factory.StartNew(() => {
                    return Compare2Lists<BDUsersStatuses>(serverUsersStatuses, daLocal.GetUsersStatusesQuery(), daLocal.InsertUpdateUsersStatusesQuery, daLocal.DeleteUsersStatusesQuery);
                }), 
                Task.Factory.StartNew(() => {
                    return Compare2Lists<BDRollCallViews>(serverRollCallViews, daLocal.GetRollCallViewsQuery(), daLocal.InsertUpdateRollCallViewsQuery, daLocal.DeleteRollCallViewsQuery);
                }), 
                Task.Factory.StartNew(() => {
                    return Compare2Lists<BDRollCallHeaders>(serverRollCallHeaders, daLocal.GetRollCallHeadersQuery(), daLocal.InsertUpdateRollCallHeadersQuery, daLocal.DeleteRollCallHeadersQuery);
                }),
                Task.Factory.StartNew(() => {
                    return Compare2Lists<BDRollCallDetails>(serverRollCallDetails, daLocal.GetRollCallDetailsQuery(), daLocal.InsertUpdateRollCallDetailsQuery, daLocal.DeleteRollCallDetailsQuery);
                }),
                Task.Factory.StartNew(() => {
                    // Devices use GetDeviceDeleteQuery as the delete builder, and the same local
                    // device query as ReConfigureInputDeviceListernerSettings.
                    return Compare2Lists<BDDevices>(serverDevices, daLocal.GetDevicesQuery(false), daLocal.InsertUpdateDevicesQuery, daLocal.GetDeviceDeleteQuery);
                })
            };
            var waitHandles = tasks.ToArray();
            Task.WaitAll(waitHandles);
            foreach (var task in tasks) {
                if (task.Result.Count > 0) {
                    result.AddRange(task.Result);
                }
            }
            if (result.Count > 0)
                daLocal.ExecuteNonQuery(result);
        }

        /// <summary>
        /// The local roll call header and view ids are read first so that the server's views,
        /// headers and details are kept only for ids already present locally. The fourteen queries
        /// go out in one LoadSQL call, and each result table index matches the position of its
        /// query. Example: with local headers 3 and 7, server details of header 5 are dropped.
        /// </summary>
        protected virtual void GetServerTables() {
            DataSet ds = null;
            var queries = new List<string>();
            var tasks = new List<Task>();
            //
            // Get Roll Call Headers Ids
            //
            var localRollCallHeaders = daLocal.LoadSQL<BDRollCallHeaders>(daLocal.GetRollCallHeadersQuery()).Select(x => x.RollCallHeaderSys).OrderBy(x=>x).ToList();
            var localRollCallViews = daLocal.LoadSQL<BDRollCallViews>(daLocal.GetRollCallViewsQuery()).Select(x => x.RollCallViewSys).OrderBy(x=>x).ToList();
            queries.Add(daServer.GetAvailableStatusTypesQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetOrganizationGroupsQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetOrganizationLocationsQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetAvailableStatusesQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetUserStatusesQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetDataTypeFormatsQuery());
            queries.Add(daServer.SearchCustomColumnsQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetRollCallViewsQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetRollCallHeadersQuery(organizationSys: DASettings.OrganizationSys));
            queries.Add(daServer.GetRollCallDetailsQuery(organizationSys: DASettings.OrganizationSys));
            queries.Add(daServer.GetUserTypesQuery());
            // Uses daServer.CurrentUser, which is set by the Login or earlier session that the
            // pass checked first.
            queries.Add(daServer.GetVersionsCheckQuery(daServer.CurrentUser.InterfaceSys));
            queries.Add(daServer.GetAccessControlCredentialsQuery(DASettings.OrganizationSys));
            queries.Add(daServer.GetIotDevicesQuery(DASettings.OrganizationSys));

            using (ds = daServer.LoadSQL(queries)) {
                // Each conversion task writes its own field, so they do not share state; WaitAll
                // inside the using block keeps the dataset alive until all of them finish.
                if (ds != null && ds.Tables.Count > 0) {
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverStatusTypes = ds.Tables[0].ToList<BDStatusTypes>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverGroups = ds.Tables[1].ToList<BDGroup>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverLocations = ds.Tables[2].ToList<BDLocation>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverStatuses = ds.Tables[3].ToList<BDStatus>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverUsersStatuses = ds.Tables[4].ToList<BDUsersStatuses>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverDataTypeFormats = ds.Tables[5].ToList<BDDataTypeFormats>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverCustomColumns = ds.Tables[6].ToList<BDCustomColumns>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverRollCallViews = (ds.Tables[7].ToList<BDRollCallViews>(false)).Where(x => localRollCallViews.Contains(x.RollCallViewSys)).ToList();
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverRollCallHeaders = (ds.Tables[8].ToList<BDRollCallHeaders>(false)).Where(x => localRollCallHeaders.Contains(x.RollCallHeaderSys)).ToList();
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverRollCallDetails = (ds.Tables[9].ToList<BDRollCallDetails>(false)).Where(x => localRollCallHeaders.Contains(x.RollCallHeaderSys)).ToList();
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverUserTypes = ds.Tables[10].ToList<BDUserTypes>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverVersions = ds.Tables[11].ToList<BDVersions>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverCredentials = ds.Tables[12].ToList<BDAccessControlCredential>(false);
                    }));
                    tasks.Add(Task.Factory.StartNew(() => {
                        serverDevices = ds.Tables[13].ToList<BDDevices>(false);
                    }));
                    Task.WaitAll(tasks.ToArray());
                } else {
                    // With no result tables every holder is emptied in place, and the later steps
                    // of this pass then compare the local tables against empty lists.
                    ClearServerTablesLists();
                }
            }
        }

        /// <summary>
        /// Empties the existing list objects rather than replacing them, so a list returned earlier
        /// by ServerVersions is emptied as well.
        /// </summary>
        protected virtual void ClearServerTablesLists() {
            this.serverStatusTypes.Clear();
            this.serverGroups.Clear();
            this.serverLocations.Clear();
            this.serverStatuses.Clear();
            this.serverUsersStatuses.Clear();
            this.serverDataTypeFormats.Clear();
            this.serverCustomColumns.Clear();
            this.serverRollCallViews.Clear();
            this.serverRollCallHeaders.Clear();
            this.serverRollCallDetails.Clear();
            this.serverUserTypes.Clear();
            this.serverVersions.Clear();
            this.serverCredentials.Clear();
            this.serverDevices.Clear();
        }

        /// <summary>
        /// Picture files are matched by file name only, so a user whose file name is already
        /// present is not downloaded again. Removals happen before downloads, and the downloads run
        /// in parallel.
        /// </summary>
        protected virtual void DownloadPictures(List<BDUsersStatuses> userList) {
            // Ensure the local directory exists
            if (!Directory.Exists(Global.UserPicturesPath))
            {
                Directory.CreateDirectory(Global.UserPicturesPath);
            }

            // Filter users that have valid picture paths
            var validUsers = userList.Where(x => !string.IsNullOrWhiteSpace(x.ContactPictureLocation));

            // Get existing file names in the local directory
            var existingFileNames = new HashSet<string>(
                Directory.EnumerateFiles(Global.UserPicturesPath)
                         .Select(Path.GetFileName)
            );

            // Identify new users whose pictures need to be downloaded
            var newUsers = validUsers.Where(x => !existingFileNames.Contains(Path.GetFileName(x.ContactPictureLocation)));

            // Cleanup unnecessary files (delete files not referenced in the current userList)
            var usedFileNames = new HashSet<string>(validUsers.Select(x => Path.GetFileName(x.ContactPictureLocation)));
            // Example: the folder holds a.jpg and b.jpg and users reference b.jpg and c.jpg; a.jpg
            // is deleted, b.jpg is kept and c.jpg is downloaded.
            var unusedFileNames = existingFileNames.Except(usedFileNames);
            foreach (var unusedFile in unusedFileNames)
            {
                File.Delete(Path.Combine(Global.UserPicturesPath, unusedFile));
            }

            // Download only the pictures not yet present locally
            Parallel.ForEach(newUsers, user =>
            {
                var picturePath = Path.Combine(Global.UserPicturesPath, Path.GetFileName(user.ContactPictureLocation));

                // The image is disposed after it is saved; a null result means the download
                // failed.
                using (var image = DownloadPicture(user.ContactPictureLocation))
                {
                    // On failure the location is cleared on the holder row itself, so
                    // UpdateLocalChangedTables later compares that row without a picture location.
                    if (image != null)
                        image.Save(picturePath);
                    else
                        user.ContactPictureLocation = null;
                }
            });
        }


        protected Image DownloadPicture(string fileName) {
            try {
                // Converts the server bytes into an Image with DAServer.ConvertBytesToImage; the
                // caller owns and disposes the result and treats null as a failed download.
                return DAServer.ConvertBytesToImage(daServer.DownloadPicture(fileName), fileName);
            } finally {
            }
        }

        /// <summary>
        /// Unhooks both handlers before disposing the worker, then disposes the server access and
        /// clears the holders. Afterwards IsBusy reports false and the worker and server fields are
        /// null.
        /// </summary>
        public void Dispose() {
            this.bWorker.DoWork -= BWorker_DoWork;
            this.bWorker.RunWorkerCompleted -= BWorker_RunWorkerCompleted;
            this.bWorker.Dispose();
            this.bWorker = null;
            this.daServer.Dispose();
            this.daServer = null;
            ClearServerTablesLists();
        }

        #endregion Event Handlers

        /// <summary>
        /// CurrentServer, CurrentUsername and CurrentPassword are set by Login from settings on
        /// every login attempt.
        /// </summary>
        public string CurrentServer { get; protected set; }

        public string CurrentUsername { get; protected set; }

        public string CurrentPassword { get; protected set; }

        /// <summary>
        /// A login is needed when there is no session yet, or when the server address, the user
        /// name (compared with ToLower on both sides) or the password (compared exactly) differs
        /// from settings. Example: a user name that changed only in letter case does not trigger a
        /// new login.
        /// </summary>
        private bool CheckLoginRequired() {
            if (daServer.CurrentUser == null)
                return true;
            if(daServer.CurrentUser.WebServiceAddress == DASettings.WebServiceAddress && daServer.CurrentUser.UserName.ToLower() == DASettings.AdminUserName.ToLower() && daServer.CurrentUser.PlainTextPassword == DASettings.AdminPassword)
            {
                return false;
            }
            return true;
        }
    }
}
