/*
 * Holds organization-wide settings as a snapshot whose fields are internal, so only code in the
 * same assembly fills them. Every public property is a getter without a setter that returns its
 * field unchanged. Most settings are bools that start false. A few fields start with explicit
 * values that stay in effect until assembly code overwrites them. As an IBasicData the object
 * reports CurrentValue as true.
 */
namespace JalvoBex.BasicData
{
    using HelperLibrary;
    using GlobalLibrary;
    using System;
    using System.Data;


    public  class BDCompanySettings : IBasicData
    {
        /// <summary>
        /// MinValue means no update time has been stored. DateUpdated returns this value raw rather
        /// than as null, so callers must compare against DateTime.MinValue themselves.
        /// </summary>
        internal DateTime dateUpdated = DateTime.MinValue;
        /// <summary>
        /// Kept as a string, not a bool, and returned as-is by its getter; it is null until
        /// assigned.
        /// </summary>
        internal string showPatientsOnlyInStatusBoard;
        internal string pictureLocation;
        internal string supportToEmail;
        internal string tSPProviderName;
        /// <summary>
        /// The chat server name and port start from these literals. A settings object that is never
        /// populated still reports them.
        /// </summary>
        internal string chatServer = "chat.example";
        internal int chatServerPort = 5222;
        /// <summary>
        /// From here on, unless noted, each bool defaults to false. Only the assembly's loading
        /// code can turn one on.
        /// </summary>
        internal bool mSNStatus;
        internal bool aOLStatus;
        internal bool chatDisabled;
        /// <summary>
        /// The only bool here that defaults to true, and the field name differs in case from its
        /// property GTMIntegration.
        /// </summary>
        internal bool GTMintegration = true;
        internal bool usersCanDeleteChatHistory;
        internal bool futureStatusDisabled;
        internal bool picturesDisabled;
        /// <summary>
        /// Starts at -1 rather than 0, so an unassigned object reports -1 through SortOrder.
        /// </summary>
        internal int sortOrder = -1;
        internal bool showLocation;
        internal bool notificationsDisabled;
        internal bool disableIncomingAlertTracking;
        internal bool allowGroupChangesfromMenu;
        internal bool showLunchTimes;
        internal bool allowReceptionistCommentEdit;
        internal bool allowAutoFutureStatusUpdate;
        internal bool searchAllOrganizations;
        internal bool hideStatusHistory;
        internal bool disableCalendarSync;
        internal bool disableEditDeleteFutureStatus;
        internal bool hideOrganizationFromSearch;
        internal bool hideOrganizationFromReports;
        internal bool showCustomerLocationWithStatus;
        internal bool showCustomerLocationInStatusComment;
        internal bool showLocationWithStatus;
        internal bool disableMyCustomers;
        internal bool onlyPromptForRequiredUpgrade;
        internal bool hideStatusHistoryForOtherUsers;
        internal bool encryptChat;
        internal bool roundReturnTime;
        internal bool showCounterColAdmins;
        internal bool showCounterColAllUsers;
        internal bool disableStatusHistoryModifications;
        internal bool processReturnTimes;
        internal bool showCustomerSearchTab;
        internal bool showGuestLogTab;
        internal bool showResourcesTab;
        internal bool enableStatusCounter;
        internal bool signOutAllUsers;
        /// <summary>
        /// The four TAPI flags are separate fields. Nothing in this class makes one depend on
        /// another.
        /// </summary>
        internal bool enableTAPI;
        internal bool isTAPIServerMode;
        internal bool enableTAPIFromServer;
        internal bool updateTAPIFromServer;
        /// <summary>
        /// The show and require flags for guests are independent fields. Nothing here stops a
        /// require flag from being true while its matching show flag is false.
        /// </summary>
        internal bool guestsShowWhoVisiting;
        internal bool guestsRequireWhoVisiting;
        internal bool guestsShowCompany;
        internal bool guestsRequireCompany;
        internal bool onlyAllowStatusUpdatesFromKiosk;

        /// <summary>
        /// Read-only from outside the assembly, though the backing field stays writable to
        /// same-assembly code.
        /// </summary>
        public DateTime DateUpdated
        {
            get { return this.dateUpdated; }
        }

        /// <summary>
        /// Returns the raw string, so callers must handle null and do any parsing themselves.
        /// </summary>
        public string ShowPatientsOnlyInStatusBoard
        {
            get { return this.showPatientsOnlyInStatusBoard; }
        }
        public string PictureLocation
        {
            get { return this.pictureLocation; }
        }
        public string SupportToEmail
        {
            get { return this.supportToEmail; }
        }
        public string TSPProviderName
        {
            get { return this.tSPProviderName; }
        }
        /// <summary>
        /// Returns the default server literal unless assembly code has replaced it.
        /// </summary>
        public string ChatServer
        {
            get { return this.chatServer; }
        }
        /// <summary>
        /// Returns the default port unless assembly code has replaced it.
        /// </summary>
        public int ChatServerPort
        {
            get { return this.chatServerPort; }
        }
        public bool MSNStatus
        {
            get { return this.mSNStatus; }
        }
        public bool AOLStatus
        {
            get { return this.aOLStatus; }
        }
        public bool ChatDisabled
        {
            get { return this.chatDisabled; }
        }
        /// <summary>
        /// Reads the field GTMintegration, whose different casing is why this property name does
        /// not match the usual field pattern.
        /// </summary>
        public bool GTMIntegration
        {
            get { return this.GTMintegration; }
        }
        public bool UsersCanDeleteChatHistory
        {
            get { return this.usersCanDeleteChatHistory; }
        }
        public bool FutureStatusDisabled
        {
            get { return this.futureStatusDisabled; }
        }
        public bool PicturesDisabled
        {
            get { return this.picturesDisabled; }
        }
        /// <summary>
        /// Returns -1 when no sort order was assigned.
        /// </summary>
        public int SortOrder
        {
            get { return this.sortOrder; }
        }
        public bool ShowLocation
        {
            get { return this.showLocation; }
        }
        public bool NotificationsDisabled
        {
            get { return this.notificationsDisabled; }
        }

        /// <summary>
        /// From here on each getter returns its bool field directly, with no combination or derived
        /// logic.
        /// </summary>
        public bool DisableIncomingAlertTracking
        {
            get { return this.disableIncomingAlertTracking; }
        }
        public bool AllowGroupChangesfromMenu
        {
            get { return this.allowGroupChangesfromMenu; }
        }
        public bool ShowLunchTimes
        {
            get { return this.showLunchTimes; }
        }
        public bool AllowReceptionistCommentEdit
        {
            get { return this.allowReceptionistCommentEdit; }
        }
        public bool AllowAutoFutureStatusUpdate
        {
            get { return this.allowAutoFutureStatusUpdate; }
        }
        public bool SearchAllOrganizations
        {
            get { return this.searchAllOrganizations; }
        }
        public bool HideStatusHistory
        {
            get { return this.hideStatusHistory; }
        }
        public bool DisableCalendarSync
        {
            get { return this.disableCalendarSync; }
        }
        public bool DisableEditDeleteFutureStatus
        {
            get { return this.disableEditDeleteFutureStatus; }
        }
        public bool HideOrganizationFromSearch
        {
            get { return this.hideOrganizationFromSearch; }
        }
        public bool HideOrganizationFromReports
        {
            get { return this.hideOrganizationFromReports; }
        }
        public bool ShowCustomerLocationWithStatus
        {
            get { return this.showCustomerLocationWithStatus; }
        }
        public bool ShowCustomerLocationInStatusComment
        {
            get { return this.showCustomerLocationInStatusComment; }
        }
        public bool ShowLocationWithStatus
        {
            get { return this.showLocationWithStatus; }
        }
        public bool DisableMyCustomers
        {
            get { return this.disableMyCustomers; }
        }
        public bool OnlyPromptForRequiredUpgrade
        {
            get { return this.onlyPromptForRequiredUpgrade; }
        }
        public bool HideStatusHistoryForOtherUsers
        {
            get { return this.hideStatusHistoryForOtherUsers; }
        }
        public bool EncryptChat
        {
            get { return this.encryptChat; }
        }
        public bool RoundReturnTime
        {
            get { return this.roundReturnTime; }
        }
        public bool ShowCounterColAdmins
        {
            get { return this.showCounterColAdmins; }
        }
        public bool ShowCounterColAllUsers
        {
            get { return this.showCounterColAllUsers; }
        }
        public bool DisableStatusHistoryModifications
        {
            get { return this.disableStatusHistoryModifications; }
        }
        public bool ProcessReturnTimes
        {
            get { return this.processReturnTimes; }
        }
        public bool ShowCustomerSearchTab
        {
            get { return this.showCustomerSearchTab; }
        }
        public bool ShowGuestLogTab
        {
            get { return this.showGuestLogTab; }
        }
        public bool ShowResourcesTab
        {
            get { return this.showResourcesTab; }
        }
        public bool EnableStatusCounter
        {
            get { return this.enableStatusCounter; }
        }
        /// <summary>
        /// Returns the stored flag only. This class takes no action on it.
        /// </summary>
        public bool SignOutAllUsers
        {
            get { return this.signOutAllUsers; }
        }
        public bool EnableTAPI
        {
            get { return this.enableTAPI; }
        }
        public bool IsTAPIServerMode
        {
            get { return this.isTAPIServerMode; }
        }
        public bool EnableTAPIFromServer
        {
            get { return this.enableTAPIFromServer; }
        }
        public bool UpdateTAPIFromServer
        {
            get { return this.updateTAPIFromServer; }
        }
        public bool GuestsShowWhoVisiting
        {
            get { return this.guestsShowWhoVisiting; }
        }
        public bool GuestsRequireWhoVisiting
        {
            get { return this.guestsRequireWhoVisiting; }
        }
        public bool GuestsShowCompany
        {
            get { return this.guestsShowCompany; }
        }
        public bool GuestsRequireCompany
        {
            get { return this.guestsRequireCompany; }
        }
        /// <summary>
        /// The final setting getter, read straight from its field like the others.
        /// </summary>
        public bool OnlyAllowStatusUpdatesFromKiosk
        {
            get { return this.onlyAllowStatusUpdatesFromKiosk; }
        }

        void IBasicData.Initialize(System.Data.DataRow row)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int Sys
        {
            get { throw new Exception("Sys is not implemented in CompanySettings."); }
        }

        public string Name
        {
            get { throw new Exception("Name is not implemented in CompanySettings."); }
        }

        /// <summary>
        /// Returns a constant true whatever the settings hold, so any filter on
        /// IBasicData.CurrentValue keeps this object.
        /// </summary>
        public bool CurrentValue
        {
            get { return true; }
        }
    }
}
