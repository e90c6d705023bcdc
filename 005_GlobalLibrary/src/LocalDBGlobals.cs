/*
 * Gathers shared constants: LocalDBGlobals holds the text of SQL Server stored-procedure calls,
 * and the enumerations give fixed numeric codes for permissions, settings, column mappings,
 * filters, reports and UI modes. Each string is an "EXEC dbo.<procedure> " prefix ending in a
 * space. A caller builds a command by appending its argument list, or sends the text unchanged
 * when the procedure takes no arguments. The types hold no state and call nothing, so no order of
 * calls applies. Most enums give every value explicitly, but CustomColumnMappedColumn,
 * DispatchQueueColumns and part of SecurityGroup number members by their position, so those values
 * move when members are inserted or reordered.
 */
namespace GlobalLibrary
{
    /// <summary>
    /// Every member is a const, so the compiler copies each string into any assembly that uses it.
    /// After a value is edited here, referencing assemblies keep the old text until they are
    /// rebuilt.
    /// </summary>
    public class LocalDBGlobals
    {
        /// <summary>
        /// The delete, get and insert-update prefixes run in parallel families over the same set of
        /// names, CustomColumns through UserTypes. A command is plain concatenation: "EXEC
        /// dbo.eb_DeleteGroups " followed by the text "5" gives "EXEC dbo.eb_DeleteGroups 5", with
        /// no separator needed.
        /// </summary>
        public const string DBDeleteCustomColumns = "EXEC dbo.eb_DeleteCustomColumns ";
        public const string DBDeleteDataTypeFormats = "EXEC dbo.eb_DeleteDataTypeFormats ";
        public const string DBDeleteGroups = "EXEC dbo.eb_DeleteGroups ";
        public const string DBDeleteLocations = "EXEC dbo.eb_DeleteLocations ";
        public const string DBDeleteRollCallDetails = "EXEC dbo.eb_DeleteRollCallDetails ";
        public const string DBDeleteRollCallFilters = "EXEC dbo.eb_DeleteRollCallFilters ";
        public const string DBDeleteRollCallViewFilters = "EXEC dbo.eb_DeleteRollCallViewFilters ";
        public const string DBDeleteRollCallFilterTypes = "EXEC dbo.eb_DeleteRollCallFilterTypes ";
        public const string DBDeleteRollCallHeaders = "EXEC dbo.eb_DeleteRollCallHeaders ";
        public const string DBDeleteRollCallViews = "EXEC dbo.eb_DeleteRollCallViews ";
        public const string DBDeleteStatuses = "EXEC dbo.eb_DeleteStatuses ";
        public const string DBDeleteStatusTypes = "EXEC dbo.eb_DeleteStatusTypes ";
        public const string DBDeleteUsersStatuses = "EXEC dbo.eb_DeleteUsersStatuses ";
        public const string DBDeleteUserTypes = "EXEC dbo.eb_DeleteUserTypes ";
        public const string DBDeleteVersions = "EXEC dbo.eb_DeleteVersions ";
        /// <summary>
        /// A read that needs no arguments can send one of these prefixes unchanged. The trailing
        /// space still leaves well-formed EXEC text when nothing is appended.
        /// </summary>
        public const string DBGetCustomColumns = "EXEC dbo.eb_GetCustomColumns ";
        public const string DBGetDataTypeFormats = "EXEC dbo.eb_GetDataTypeFormats ";
        public const string DBGetGroups = "EXEC dbo.eb_GetGroups ";
        public const string DBGetLocations = "EXEC dbo.eb_GetLocations ";
        public const string DBGetRollCallDetails = "EXEC dbo.eb_GetRollCallDetails ";
        public const string DBGetRollCallFilters = "EXEC dbo.eb_GetRollCallFilters ";
        public const string DBGetRollCallViewFilters = "EXEC dbo.eb_GetRollCallViewFilters ";
        public const string DBGetRollCallFilterTypes = "EXEC dbo.eb_GetRollCallFilterTypes ";
        public const string DBGetRollCallHeaders = "EXEC dbo.eb_GetRollCallHeaders ";
        public const string DBGetRollCallViews = "EXEC dbo.eb_GetRollCallViews ";
        public const string DBGetStatuses = "EXEC dbo.eb_GetStatuses ";
        public const string DBGetStatusTypes = "EXEC dbo.eb_GetStatusTypes ";
        public const string DBGetUsersStatuses = "EXEC dbo.eb_GetUsersStatuses ";
        public const string DBGetUserTypes = "EXEC dbo.eb_GetUserTypes ";
        /// <summary>
        /// Insert and update share one procedure name per entity here, so a caller uses the same
        /// text for new and existing records.
        /// </summary>
        public const string DBInsertUpdateCustomColumns = "EXEC dbo.eb_InsertUpdateCustomColumns ";
        public const string DBInsertUpdateDataTypeFormats = "EXEC dbo.eb_InsertUpdateDataTypeFormats ";
        public const string DBInsertUpdateGroups = "EXEC dbo.eb_InsertUpdateGroups ";
        public const string DBInsertUpdateLocations = "EXEC dbo.eb_InsertUpdateLocations ";
        public const string DBInsertUpdateRollCallDetails = "EXEC dbo.eb_InsertUpdateRollCallDetails ";
        public const string DBInsertUpdateRollCallFilters = "EXEC dbo.eb_InsertUpdateRollCallFilters ";
        public const string DBInsertUpdateRollCallViewFilters = "EXEC dbo.eb_InsertUpdateRollCallViewFilters ";
        public const string DBInsertUpdateRollCallFilterTypes = "EXEC dbo.eb_InsertUpdateRollCallFilterTypes ";
        public const string DBInsertUpdateRollCallHeaders = "EXEC dbo.eb_InsertUpdateRollCallHeaders ";
        public const string DBInsertUpdateRollCallViews = "EXEC dbo.eb_InsertUpdateRollCallViews ";
        public const string DBInsertUpdateStatuses = "EXEC dbo.eb_InsertUpdateStatuses ";
        public const string DBInsertUpdateStatusTypes = "EXEC dbo.eb_InsertUpdateStatusTypes ";
        public const string DBInsertUpdateUsersStatuses = "EXEC dbo.eb_InsertUpdateUsersStatuses ";
        public const string DBInsertUpdateUserTypes = "EXEC dbo.eb_InsertUpdateUserTypes ";
        public const string DBInsertUpdateVersions = "EXEC dbo.eb_InsertUpdateVersions ";
        /// <summary>
        /// The SyncRequired prefixes for roll-call details, headers and views, and the one for
        /// users' statuses below, are procedure names distinct from the insert-update family. A
        /// caller that needs both must build and send both commands.
        /// </summary>
        public const string DBUpdateRollCallDetailSyncRequired = "EXEC dbo.eb_UpdateRollCallDetailSyncRequired ";
        public const string DBUpdateRollCallHeaderSyncRequired = "EXEC dbo.eb_UpdateRollCallHeaderSyncRequired ";
        public const string DBUpdateRollCallViewSyncRequired = "EXEC dbo.eb_UpdateRollCallViewSyncRequired ";
        /// <summary>
        /// These single-purpose calls get their whole argument list from the caller. Nothing in
        /// this class fixes the parameter order.
        /// </summary>
        public const string DBUpdateUserGroup = "EXEC dbo.eb_UpdateUserGroup ";
        public const string DBUpdateUserLocation = "EXEC dbo.eb_UpdateUserLocation ";
        /// <summary>
        /// These two names also end in a space and are used the same way as the families above, by
        /// appending arguments or by sending the text as is.
        /// </summary>
        public const string DBCleanUpRollCalls = "EXEC dbo.eb_CleanUpRollCalls ";
        public const string DBClearUsersRollCallStatus = "EXEC dbo.eb_ClearUsersRollCallStatus ";
        public const string DBUpdateUsersStatusesSyncRequired = "EXEC dbo.eb_UpdateUsersStatusesSyncRequired ";
        public const string DBGetRollCallStatuses = "EXEC dbo.eb_GetRollCallStatuses ";
        public const string DBVersionCheck = "EXEC dbo.eb_VersionCheck ";

        /// <summary>
        /// The access-control, UpdateDevicesIotSys and InsertUpdateDevices texts name procedures
        /// without the eb_ prefix that the others carry. A search of the database for eb_ names
        /// will not find them.
        /// </summary>
        public const string DBGetAccessControlCredentials 
                             = "EXEC dbo.GetAccessControlCredentials ";

        public const string DBInsertUpdateAccessControlCredentials 
                             = "EXEC dbo.InsertUpdateAccessControlCredentials ";

        public const string DBDeleteAccessControlCredentials 
                             = "EXEC dbo.DeleteAccessControlCredentials ";

        /// <summary>
        /// Each of these constants is split over two lines only for layout. Its value is the single
        /// string on the right of the equals sign.
        /// </summary>
        public const string DBGetInputs 
                             = "EXEC dbo.eb_GetInputs ";

        public const string DBGetDevices 
                             = "EXEC dbo.eb_GetDevices ";

        public const string DBGetDeviceByName 
                             = "EXEC dbo.eb_GetDeviceByName ";

        /// <summary>
        /// The constant's name and the procedure it calls differ. DBDeleteDevice sends "EXEC
        /// dbo.eb_DeleteDeviceBySys ", so whatever the caller appends goes to that procedure.
        /// </summary>
        public const string DBDeleteDevice
                             = "EXEC dbo.eb_DeleteDeviceBySys ";

        /// <summary>
        /// Insert and update for a single device use two separate procedures, while
        /// DBInsertUpdateDevices below uses one combined procedure. The three texts are
        /// independent, and nothing here chooses between them.
        /// </summary>
        public const string DBInsertDevice
                             = "EXEC dbo.eb_InsertDevice ";

        public const string DBUpdateDevice
                             = "EXEC dbo.eb_UpdateDevice ";

        public const string DBUpdateDevicesIotSys 
                            = "EXEC dbo.UpdateDevicesIotSys ";

        public const string DBInsertUpdateDevices 
                            = "EXEC dbo.InsertUpdateDevices ";

    }

    /// <summary>
    /// Every value is an explicit literal, so declaration order has no effect. EBMasterAdmin
    /// (10000050) sits before EBStudentViewOnly (10000023), and None = 0 comes last yet is still
    /// the default value of the type. The numbers have gaps: nothing maps to 10000021, 10000038 or
    /// 10000039. Casting those integers gives an unnamed value that Enum.IsDefined rejects.
    /// </summary>
    public enum AvailableSecurityObject
    {
        EBAdmin = 10000000,
        EBUpdateOthersStatus = 10000016,
        EBUpdateDepartmentsStatus = 10000017,
        EBCreateTimeCards = 10000018,
        EBReviewTimeCards = 10000019,
        EBMyCustomersManagement = 10000020,
        EBViewReporting = 10000022,
        EBChatHistoryManager = 10000025,
        EBUserManager = 10000026,
        /// <summary>
        /// Sorting by declaration order does not sort by value here, because this member's number
        /// lies far above those of the members around it.
        /// </summary>
        EBMasterAdmin = 10000050,
        EBStudentViewOnly = 10000023,
        EBStudentEditTime = 10000024,
        EBDisplayWorkItemsPane = 10000027,
        EBSearchWorkItemsAssignedToOtherUsers = 10000028,
        EBSeeWorkItemHistory = 10000029,
        EBChangeWorkItemTitle = 10000030,
        EBChangeWorkItemAssignedTo = 10000031,
        EBChangeWorkItemComment = 10000032,
        EBChangeWorkItemStatus = 10000033,
        EBChangeWorkItemCustomColumns = 10000034,
        EBAddWorkItems = 10000035,
        EBCancelWorkItem = 10000036,
        EBViewGPSHistory = 10000037,
        EBChangeUsersStatusHistory = 10000040,
        EBSignInVisitors = 10000041,
        EBSignOutVisitors = 10000042,
        EBAddPatients = 10000043,
        EBDischargePatients = 10000044,
        EBCheckInOutResources = 10000045,
        EBReportsManager = 10000046,

        /// <summary>
        /// The watchlist values start again at 10000100 instead of continuing from 10000046, and
        /// EBGroupAdmin jumps to 11000106. C# accepts duplicate enum values without a warning, so a
        /// new member needs a number that no existing member already uses.
        /// </summary>
        EBViewWatchlist = 10000100,
        EBAddEditWatchlist = 10000101,
        EBRemoveWatchlist = 10000102,
        EBBypassWatchlist = 10000103,
        EBGroupAdmin = 11000106,

        /// <summary>
        /// None is 0, so an unset field of this type reads as None, not as any permission.
        /// </summary>
        None = 0
    }

    /// <summary>
    /// MaxHeight, as the zero member, is what an unset field of this type holds.
    /// </summary>
    public enum GridRowsHeightOptions
    {
        MaxHeight= 0,
        MostUsedRowHeight = 1         
    }

    /// <summary>
    /// An unset LeaveNotePopupMode reads as Note, because Note is the zero member.
    /// </summary>
    public enum LeaveNotePopupMode
    {
        Note = 0,
        Text = 1,
        Pager = 2
    }

    /// <summary>
    /// The values run from 0 to 3 as explicit literals. ContactOrCurrentStatus is the value an
    /// unset field of this type holds.
    /// </summary>
    public enum CustomColumnValues
    {
        ContactOrCurrentStatus = 0,
        StatusHistory = 1,
        FutureStatus = 2,
        WorkItem = 3
    }

    /// <summary>
    /// UpdateStatus, as the zero member, is the default screen value for an unset field.
    /// </summary>
    public enum CustomFieldsScreens
    {
        UpdateStatus = 0,
        AddPatient = 1,
        Admin = 2,
        EmployeeDetails = 3
    }

    /// <summary>
    /// None = 0 stands for no category and is the default. The other six values are explicit, so
    /// reordering them keeps their numbers.
    /// </summary>
    public enum ColumnCategorySystems
    {
        None = 0,
        Contact = 1,
        Status = 2,
        ContactInfo = 3,
        HomeInfo = 4,
        ResourcesView = 5,
        WorkListView = 6
    }

   /// <summary>
   /// Only None carries a literal. Each other member takes the previous value plus one, so its
   /// value equals its position when None is counted as 0. Inserting, removing or reordering a
   /// member renumbers every member after it, so an integer saved earlier for a member would then
   /// name a different member.
   /// </summary>
   public enum CustomColumnMappedColumn
    {
        None = 0,
        /// <summary>
        /// Traced through the list: Age is 1, AIMAccountName is 2, and the count continues one per
        /// member down to IMEI at 102.
        /// </summary>
        Age,
        AIMAccountName,
        AssignedToContactSys,
        AutoLocationName,
        Cell,
        CheckInAgreement,
        Comment,
        ConfirmPassword,
        ContactCurrentValue,
        ContactInvisible,
        ContactSkypeUsername,
        Counter,
        CreatedByContactSys,
        DateAssigned,
        DateCompleted,
        DateRequested,
        DateStarted,
        DateUpdated,
        DOB,
        EmailAddress,
        Ext,
        Fax,
        FirstName,
        FirstNameLastName,
        GovernmentID,
        GroupList,
        GuestCompanyName,
        GuestSignInTime,
        GuestSignOutTime,
        GuestStatusDateUpdated,
        HomeAddress,
        HomeCity,
        HomeEmail,
        HomeFax,
        HomePhone,
        HomeState,
        HomeZip,
        ImageSys,
        LastName,
        LastNameFirstName,
        LocationName,
        MedicalRecordNumber,
        MobileCarrierSys,
        MotionDetected,
        MSNAccountName,
        MyFriend,
        Pager,
        PanicDetected,
        Password,
        Phone,
        PhoneStatus,
        Position,
        PreRegistrationEndDate,
        PreRegistrationStartDate,
        PreviousAutoLocationName,
        RequestedByContactSys,
        ResourceAutoLocationName,
        ResourceAvailability,
        ResourceDescription,
        ResourceModelNumber,
        ResourceMotionDetected,
        ResourceName,
        ResourcePanicDetected,
        ResourcePreviousAutoLocationName,
        ResourceRFCodeLocationUpdated,
        ResourceRFCodeMotionDetected,
        ResourceRFCodePanicDetected,
        ResourceSerialNumber,
        ResourceTagSys,
        ReturningDate,
        ReturningDateTime,
        ReturningTime,
        RFCodeLocationUpdated,
        RFCodeMotionDetected,
        RFCodePanicDetected,
        RollCallStatus,
        RollCallTimestamp,
        ShowHomeInfo,
        SignatureSys,
        SignInTime,
        SkypeStatusSys,
        StaticComment,
        StatusCustomerName,
        StatusLocationName,
        StatusName,
        TagSys,
        ToSeeContactName,
        UpdatedBy,
        UserID,
        UserName,
        UserPIN,
        UserSys,
        UserTypeSys,
        Video,
        WaitTime,
        WebPage,
        WorkingTimeEnd,
        WorkingTimeStart,
        WorkItemComment,
        WorkItemStatusTypeSys,
        WorkItemTitle,
        IMEI,

        #region FilterFields data sets
        /// <summary>
        /// The region markers only group lines for the editor and leave the numbering untouched.
        /// DataSetGroupAuditChangedByUserName continues at 103, and
        /// DataSetFutureStatusAutoReturnProcessed closes the region at 150.
        /// </summary>
        DataSetGroupAuditChangedByUserName,
        DataSetGroupAuditChangedByUserSys,
        DataSetGroupAuditDateUpdated,
        DataSetGroupAuditGroup,

        DataSetInOutHistoryComputerName,
        DataSetInOutHistoryIPAddress,
        DataSetInOutHistorySessionDetails,
        DataSetInOutHistoryLoginDate,
        DataSetInOutHistoryLogoutDate,

        DataSetUserActivitiesReferenceDay,
        DataSetUserActivitiesStartTime,
        DataSetUserActivitiesEndTime,
        DataSetUserActivitiesStayInMinutes,

        DataSetLateReturningActualDateReturning,
        DataSetLateReturningLateDuration,
        DataSetLateReturningUsingCounter,

        DataSetStartAndEndTimeReferenceDay,
        DataSetStartAndEndTimeStartTime,
        DataSetStartAndEndTimeEndTime,
        DataSetStartAndEndTimeDiff,

        DataSetCustomerSummaryEndDate,
        DataSetCustomerSummaryModified,
        DataSetCustomerSummaryStartDate,
        DataSetCustomerSummaryTotalTime,

        DataSetTimesheetComputerName,
        DataSetTimesheetIPAddress,
        DataSetTimesheetLoginDate,
        DataSetTimesheetLogoutDate,
        DataSetTimesheetModified,
        DataSetTimesheetPaid,
        DataSetTimesheetSessionDetails,
        DataSetTimesheetReferenceDay,
        DataSetTimesheetStartDate,
        DataSetTimesheetTotalTime,
        DataSetTimesheetCurrentValue,

        DataSetSystemUsageComputerName,
        DataSetSystemUsageIPAddress,
        DataSetSystemUsageLoginDate,
        DataSetSystemUsageLogoutDate,
        DataSetSystemUsageMaxUserCount,
        DataSetSystemUsageOrganization,
        DataSetSystemUsageOrganizationSys,
        DataSetSystemUsageSessionDetails,

        DataSetFutureStatusStartDate, 
        DataSetFutureStatusProcessed, 
        DataSetFutureStatusHasAutoReturnStatus, 
        DataSetFutureStatusAutoReturnStatus, 
        DataSetFutureStatusAutoReturnProcessed,
        #endregion

        /// <summary>
        /// Numbering carries on past the region, so AfexSafetySliderMinPoints is 151 and Deleted,
        /// the last member, is 190.
        /// </summary>
        AfexSafetySliderMinPoints,
        AfexSafetySliderMaxPoints,
        WaterDisposalSliderMinPoints,
        WaterDisposalSliderMaxPoints,
        WaterDisposalPhaseSliderMaxPoints,
        WaterDisposalPhaseSliderMinPoints,
        Cc,
        ClientProjectHoldings,
        AccountManagerName,
        AccountManagerNumber,
        AdminHoldings,
        AuthorNumber,
        AuthorName,
        WellOperatorCode,
        Address,
        AddressAlt1,
        AddressAlt2,
        AddressAlt3,
        AlertsHoldings,
        Api,
        ApiNumberDisplay,
        City,
        ClientCode,
        Country,
        County,
        Gos,
        Group,
        GsaName,
        InmapDisplay,
        LonStr,
        Name,
        PrimeLeaseName,
        PropertyStatus,
        State,
        TicklerUser1Name,
        WaterDisposal,
        WaterDisposalDisplay,
        Status,
        StatusDetail,
        Deleted

    }

   /// <summary>
   /// Default is also the zero value, so an unset field and the named default are the same.
   /// </summary>
   public enum CustomReportDataPreviewMode
   {
       Default = 0,
       TopRecords = 1,
       CustomColumns = 2
   }

    /// <summary>
    /// An unset field reads as Unknown = 0. Code can therefore tell a chosen summary kind (1 or 2)
    /// apart from none being chosen.
    /// </summary>
    public enum CustomSummaryItemType
    {
        Unknown = 0,
        MinForNonNullValues = 1,
        AverageForNonNullValues = 2
    }

    /// <summary>
    /// As in CustomColumnMappedColumn, the members after DispatchQueueSys = 0 count up implicitly,
    /// so each value is the member's zero-based position. Status is 1 and InsertedBy is 11, and
    /// reordering the members changes those numbers.
    /// </summary>
    public enum DispatchQueueColumns
    {
        DispatchQueueSys = 0,
        Status,
        StatusMessage,
        DateTimeInserted,
        DateTimeProcessed,
        DispatchTypeName,
        ToName,
        FromName,
        NumberOfRetries,
        OrganizationSys,
        Message,
        InsertedBy
    }
  
    /// <summary>
    /// The lower-case hit is 0, so default(FedCheckResult) and any unset field read as hit, not
    /// clear.
    /// </summary>
    public enum FedCheckResult
    {
        hit = 0,
        clear = 1,
    }

    /// <summary>
    /// Numbering starts at 1 and no member has 0, so an unset field holds a value that matches
    /// neither Users nor Resources.
    /// </summary>
    public enum HTMLStatusBoardTypes
    {
        Users = 1,
        Resources = 2
    }

    //Imports
    public enum ImportTypes
    {
        /// <summary>
        /// Like HTMLStatusBoardTypes, the values start at 1, so 0 names no import type and fails
        /// Enum.IsDefined.
        /// </summary>
        Staff = 1,
        Visitor = 2,
        Patient = 3,
        Watchlist = 4
    }

    /// <summary>
    /// Menu_Option is the zero member, so it is the click behaviour an unset field reports.
    /// </summary>
    public enum LeftMouseClickFunctions
    {
        Menu_Option = 0,
        Update_Status = 1
    }

    /// <summary>
    /// None = 0 is separate from Default = 1, so an unset field reads as None, not as Default.
    /// </summary>
    public enum PhoneNumberFormats
    {
        None = 0,
        Default = 1,
        National = 2,
        International = 3,
        RFC3966 = 4,
        E164 = 5    
    }

    /// <summary>
    /// With Unknown = 0, an action that was never set can be told apart from the four real actions
    /// numbered 1 to 4.
    /// </summary>
    public enum RollCallActions
    {
        Unknown = 0,
        MarkAsComplete = 1,
        Reconfigure = 2,  
        Delete = 3,
        Clear = 4
    }

    /// <summary>
    /// The numbers are explicit literals from 0 to 6, so a new filter type takes the next free
    /// value, 7.
    /// </summary>
    public enum RollCallFilterTypes
    {
        Unknown = 0,  
        Group = 1,
        Status = 2,
        Location = 3,
        UserType = 4,
        StatusType = 5,
        OrganizationLocation = 6
    }

    /// <summary>
    /// A roll-call status that was never assigned reads as NotPresent, because NotPresent is 0.
    /// </summary>
    public enum RollCallStatusTypes
    {
        NotPresent = 0,
        Present = 1
    }

    /// <summary>
    /// Only EBAdmin and the last two members carry literals, and the rest count up by one:
    /// EBReceptionist is 10000001 and EBUserManager is 10000010. Names shared with
    /// AvailableSecurityObject match in number only for EBAdmin. EBMasterAdmin, for example, is
    /// 10000006 here but 10000050 there, so converting between the two enums through an int changes
    /// the meaning. No member is 0, so default(SecurityGroup) is unnamed.
    /// </summary>
    public enum SecurityGroup
    {
        EBAdmin = 10000000,
        EBReceptionist,
        EBGroupManager,
        EBTimecardManager,
        EBCustomerManager,
        EBViewReports,
        EBMasterAdmin,
        EBStudentViewOnly,
        EBStudentEditTime,
        EBChatHistoryManager,
        EBUserManager,
        /// <summary>
        /// A new member placed among the implicit ones shifts every implicit value after it; for
        /// example, EBUserManager would become 10000011. The explicit 19000001 and 19100001 would
        /// not move.
        /// </summary>
        EBCheckInOutResources = 19000001,
        EBWatchlistManager = 19100001
    }

    /// <summary>
    /// The values are explicit and run without gaps from 0 to 45, with UNKNOWN as the zero default.
    /// </summary>
    public enum SettingGroupTypes
    {
        UNKNOWN = 0,
        General = 1,
        Views = 2,
        ToolbarButtons = 3,
        DefaultStatus = 4,
        UpdateStatusButtons = 5,
        Chat = 6,
        CalendarSynchronization = 7,
        AutomaticSynchronization = 8,
        Notes = 9,
        Popup = 10,
        Integration = 11,
        Login = 12,
        DisplayOptions = 13,
        Update = 14,
        ViewConfigurations = 15,
        BoardStyle = 16,
        BoardConfigurationOutlookOnly = 17,
        MainFormApplicationOnly = 18,
        SearchConfiguration = 19,
        ToolbarButtonsOptions = 20,
        LogOnAndLogOff = 21,
        MouseAndKeyboardActivity = 22,
        LockAndUnlockTheSystem = 23,
        SuspendAndResumeTheSystem = 24,
        TelephoneIntegration = 25,
        DefaultStatusMisc = 26,
        FirstButton = 27,
        SecondButton = 28,
        ThirdButton = 29,
        FourthButton = 30,
        ChatOptions = 31,
        CalendarSynchronizationOptions = 32,
        AppointmentScreen = 33,
        AutomaticSynchronizationConfigurations = 34,
        FreeStatus = 35,
        TentativeStatus = 36,
        BusyStatus = 37,
        OutOfOfficeStatus = 38,
        NotesOptions = 39,
        PopupOptions = 40,
        NoteAlerts = 41,
        ChatAlerts = 42,
        GuestSignInAlerts = 43,
        StatusChangeAlerts = 44,
        GTMOptions = 45
    }

    /// <summary>
    /// The explicit values run without gaps from UNKNOWN = 0 to PhoneListReportGrid = 210, so the
    /// next free number is 211. A reused number would compile silently and make two names equal.
    /// </summary>
    public enum SettingTypes
    {
        UNKNOWN = 0,
        UserName = 1,
        Password = 2,
        WebAddress = 3,
        AWebAddress = 4,
        AUserName = 5,
        APassword = 6,
        AutoLogin = 7,
        EnableLog = 8,
        WindowsAuthentication = 9,
        EnableCache = 10,
        SuppressMessages = 11,
        SuppressConnectionErrors = 12,
        HideSplashScreen = 13,
        EnableFullScreen = 14,
        AutoStartEBApplication = 15,
        EBAddin_LoadBehavior = 16,
        EBAddinExt_LoadBehavior = 17,
        ShowWarningSysTrayMessage = 18,
        Version = 19,
        EBBoardOutlookAddInTargetDir = 20,
        EBBoardAppTargetDir = 21,
        EBBoardTargetDir = 22,
        ShowNotifyIconLocal = 23,
        FirstRun = 24,
        ImportFromVB6 = 25,
        ImportFromVB6DB = 26,
        CommandBarPosition = 27,
        CommandBarRowIndex = 28,
        CommandBarTop = 29,
        CommandBarLeft = 30,
        CommandBarVisible = 31,
        ShowPane = 32,
        ShowNotifyIcon = 33,
        AllowSendMySysInfo = 34,
        AutoOpenBoardPane = 35,
        StartApplicationMinimized = 36,
        DoNotPromptforUpgradesonStartup = 37,
        DoNotRemindMeUntilNextVersion = 38,
        IgnoredVersion = 39,
        LastTimecardPath = 40,
        RoundTimecardTime = 41,
        RoundTime = 42,
        RefreshInterval = 43,
        MiniColumnsNumber = 44,
        AutoSizeMiniViewColumns = 45,
        MiniViewColumnWidth = 46,
        StandardColumnsVisible = 47,
        StandardColumnsSize = 48,
        StandardColumnsDisplayIndex = 49,
        LeftClickActAs = 50,
        BoardFontSize = 51,
        BoardForecolor = 52,
        AlternateRowColor = 53,
        ShowStatusColorAsBackColorForTheName = 54,
        ShowStatusColorAsBackColorForTheStatus = 55,
        ShowGridLinesInTheStandardAndMiniView = 56,
        BoardSplitX = 57,
        BoardSplitY = 58,
        BoardDockPosition = 59,
        PaneWidth = 60,
        PaneHeight = 61,
        MainFormSize = 62,
        MainFormLocation = 63,
        MainFormWindowState = 64,
        ExitButtonShouldShutdown = 65,
        SelectedView = 66,
        SelectedGroup = 67,
        SelectedLocation = 68,
        SelectedStatusTypeSys = 69,
        SelectedUserTypeSys = 70,
        SelectedStatusSys = 71,
        SelectedFilter = 72,
        ShowLargeButtons = 73,
        ToolStripShowItems = 74,
        ToolStripHideItems = 75,
        ToolStripShowItemsCompletely = 76,
        ToolStripHideItemsCompletely = 77,
        IsDefLoginStatus = 78,
        DefLoginStatus = 79,
        ShowUpdateStatusInLogin = 80,
        IsDefLogoutStatus = 81,
        DefLogoutStatus = 82,
        ShowUpdateStatusInLogout = 83,
        IsDefIdleStatus = 84,
        DefIdleStatus = 85,
        DefIdlePeriod = 86,
        DefIdleChangeIfMyStatusIsIn = 87,
        DefIdleComment = 88,
        IsDefReturnFromIdleStatus = 89,
        PromptToChangeStatusWhenReturningFromIdle = 90,
        PromptToChangeStatusIdlePeriod = 91,
        DefReturnFromIdleStatus = 92,
        ShowUpdateStatusInRetFromIdle = 93,
        IsDefLockStatus = 94,
        DefLockStatus = 95,
        IsDefUnlockStatus = 96,
        DefUnlockStatus = 97,
        ShowUpdateStatusOnUnlock = 98,
        IsDefSuspendStatus = 99,
        DefSuspendStatus = 100,
        IsDefResumeStatus = 101,
        DefResumeStatus = 102,
        ShowUpdateStatusOnResume = 103,
        IsDefOnCallStatus = 104,
        DefOnCallStatus = 105,
        ShowUpdateStatusOnCall = 106,
        ShowOtherPartyNameOnCall = 107,
        IsDefFinishCallStatus = 108,
        DefFinishCallStatus = 109,
        ShowUpdateStatusOnFinishCall = 110,
        EnableTimeoutToAcceptNewStatusChange = 111,
        TimeoutToAcceptNewStatusChange = 112,
        AcceptNewStatusChange = 113,
        RoundReturnTimeToNextHalfHour = 114,
        EnableServerTAPI = 115,
        Button1Ammount = 116,
        Button1Type = 117,
        Button1Time = 118,
        Button2Ammount = 119,
        Button2Type = 120,
        Button2Time = 121,
        Button3Ammount = 122,
        Button3Type = 123,
        Button3Time = 124,
        Button4Ammount = 125,
        Button4Type = 126,
        Button4Time = 127,
        EnableChat = 128,
        EnableChatHistory = 129,
        EnableGTM = 130,
        GTMKey = 131,
        GTMEvtaRioDeveloperKey = 132,
        DisplayDataTimeStamp = 133,
        ChatOpenMinimized = 134,
        EnableChatNudgeAnimation = 135,
        ChatFirstPlay = 136,
        ChatPlayEachTime = 137,
        ChatSound = 138,
        ChatFontColor = 139,
        ChatFontSize = 140,
        ChatFontName = 141,
        ChatFontStyle = 142,
        SynchronizationInterface = 143,
        AddFutureStatusToCalendarSync = 144,
        PromptForSynchronizationOnStartup = 145,
        SetCommentForPrivateEvents = 146,
        SetCommentBlank = 147,
        SetCommentForConfidentialEvents = 148,
        SetCommentForPersonalEvents = 149,
        PromptForCalendarFolder = 150,
        ShowOutlookLocationInStatusComment = 151,
        ResourceWizardSkip = 152,
        SelectedScheduleTimeScale = 153,
        SelectedScheduleStartDate = 154,
        SelectedScheduleEndDate = 155,
        SelectedScheduleViewType = 156,
        EnableAppointmentRibbon = 157,
        AppointmentSyncDays = 158,
        AutoDefaultSync = 159,
        AutoDefaultSyncStatus = 160,
        AutoDefaultReturn = 161,
        AutoDefaultReturnStatus = 162,
        AutoSync = 163,
        SyncInterval = 164,
        NexttSyncDateDay = 165,
        DontSyncOldAppoint = 166,
        AutoFreeSync = 167,
        AutoFreeSyncStatus = 168,
        AutoFreeReturn = 169,
        AutoFreeReturnStatus = 170,
        AutoTentativeSync = 171,
        AutoTentativeSyncStatus = 172,
        AutoTentativeReturn = 173,
        AutoTentativeReturnStatus = 174,
        AutoBusySync = 175,
        AutoBusySyncStatus = 176,
        AutoBusyReturn = 177,
        AutoBusyReturnStatus = 178,
        AutoOutOfOfficeSync = 179,
        AutoOutOfOfficeSyncStatus = 180,
        AutoOutOfOfficeReturn = 181,
        AutoOutOfOfficeReturnStatus = 182,
        BlinkTrayIconOnUnreadNoteOrAlert = 183,
        PopupNewNote = 184,
        PopupsDefaultSendEmailOnNoteAlert = 185,
        PopupsDefaultSendTextMessageOnNoteAlert = 186,
        PopupNewChat = 187,
        PopupsDefaultSendEmailOnChatAlert = 188,
        PopupsDefaultSendTextMessageOnChatAlert = 189,
        PopupGuestSignIn = 190,
        GuestPopupNotificationSelectedMode = 191,
        PopupsDefaultSendEmailOnGuestSignInAlert = 192,
        PopupsDefaultSendTextMessageOnGuestSignInAlert = 193,
        PopupsDefaultSendEmail = 194,
        PopupsDefaultSendTextMessage = 195,
        NotesDefaultSendEmail = 196,
        NotesDefaultSendTextMessage = 197,
        NotesDefaultSendWYWO = 198,
        ReadNoteColumns = 199,
        SelectedOrganization = 200,
        StandardViewShowTooltip = 201,
        MiniViewShowTooltip = 202,
        SelectedCalendarResources = 203,
        CustomColumnsSize = 204,
        CustomColumnsDisplayIndex = 205,
        CustomColumnsVisible = 206,
        PopupNotifications = 207,
        ReportsFiltersPaneVisible = 208,
        PhoneListReportFilterExpression = 209,
        PhoneListReportGrid = 210
    }

    /// <summary>
    /// Values 1 to 16 cover basic value kinds. The list restarts at 100 for the list-style kinds,
    /// so 17 to 99 match no member.
    /// </summary>
    public enum SettingValueTypes
    {
        UNKNOWN = 0,
        String = 1,
        Bool = 2,
        Int = 3,
        Long = 4,
        Double = 5,
        DateTime = 6,
        TimeSpan = 7,
        Font = 8,
        Color = 9,
        Size = 10,
        Point = 11,
        FormWindowState = 12,
        FontStyle = 13,
        FontName = 14,
        Date = 15,
        Time = 16,
        Statuses = 100,
        Locations = 101,
        StandardViewColumns = 102,
        DefaultViews = 103,
        LeftMouseClickFunctions = 104,
        ToolbarButtons = 105,
        ButtonFormatTypes = 106,
        SynchronizationInterface = 107,
        WatchList = 108,
        Users = 109,
        Groups = 110,
        BoardDockPositions = 111,
        StatusTypes = 112,
        StatusesWithPreviousandCurrent = 113,
        ScheduleViewTypes = 114,
        StatusesWithAll = 115,
        ExitButtonOptions = 116,
        NoteTypes = 117,
        GroupsWithAllandMyFriends = 118,
        ToolbarShowHideButtons = 119,
        StatusesWithPrevious = 120,
        MobileCarriers = 121,
        ColumnCustomOptions = 122,
        Picture = 123,
        Dictionary_int_bool = 124,
        Dictionary_int_int = 125,
        GuestPopupNotificationMode = 126,
        Filters = 127,
        Calendars = 128,
        CallHistoryDirectionOptions = 129,
        UserTypes = 130,
        RFCodeTags = 131,
        QuestionGroups = 132,
        TAPIProviders = 133,
        GuestViewColumns = 134,
        ResourceViewColumns = 135,
        /// <summary>
        /// The values jump from 135 to 138, so 136 and 137 match no member, and Enum.IsDefined
        /// returns false for them.
        /// </summary>
        WorkItemStatus = 138,
        WorkListViewColumns = 139,
        RollCallStatus = 140,
        FileViewer = 141,
        MiniViewBackgroundColorOptions = 142,
        Video = 143,
        GuestContactToSee = 144,
        WebPageViewer = 145,
        Signature = 146,
    }

    /// <summary>
    /// Unknown = 0 is the value of an unset field, and Url and Email are 1 and 2.
    /// </summary>
    public enum NavigateUrlType
    {
        Unknown = 0,
        Url = 1,
        Email = 2,    
    }

    /// <summary>
    /// The explicit values run from 0 to 7, with Unknown as the default for an unset field.
    /// </summary>
    public enum FilterFields
    {
        Unknown = 0,
        StatusTypes = 1,
        Statuses = 2,
        Groups = 3,
        StatusLocations = 4,
        UserTypes = 5,
        RollCallStatuses = 6,
        OrganizationLocations = 7
    }

    /// <summary>
    /// Unknown = 0 is followed by explicit values 1 to 16, so a new lookup takes 17.
    /// </summary>
    public enum DataLookups
    {
        Unknown = 0,
        UserType = 1,
        Contact = 2,
        Location = 3,
        Group = 4,
        Account = 5,
        Status = 6,
        CustomColumnOption = 7,
        Organization = 8,
        Filter = 9 , 
        RollCall = 10,
        MobileCarrier = 11,
        RollCallStatus = 12,
        SkypeStatus = 13,
        Tag = 14,
        StatusTypes = 15,
        DispatchTypes = 16
    }

    /// <summary>
    /// The explicit values run from 0 to 16, ending with DispatchQueue, and Unknown is the value of
    /// an unset field.
    /// </summary>
    public enum ReportDataSources
    {
        Unknown = 0,
        ContactInformation = 1,
        CurrentStatus = 2,
        CustomerSummary = 3,
        DailyNonUsageSummary = 4,
        FutureStatus = 5,
        GroupAuditReport = 6,
        VisitorActivities = 7,
        InOutHistorySummary = 8,
        LateReturningSummary = 9,
        UserVisits = 10,
        RollCall = 11,
        StartAndEndTimeSummary = 12,
        TimeAndAttendance = 13,
        SystemUsage = 14,
        StatusHistory = 15,
        DispatchQueue = 16
    }

    /// <summary>
    /// Table is the only template besides the zero Unknown, so any other non-zero number is
    /// unnamed.
    /// </summary>
    public enum ReportTemplates
    {
        Unknown = 0,
        Table = 1
    }

    /// <summary>
    /// Formatted, as 0, is the mode an unset field holds; Both and LookupNameAndColor are 2 and 3.
    /// </summary>
    public enum ColumnValueMode
    {
        Formatted = 0,
        Unformatted = 1,
        Both = 2,
        LookupNameAndColor = 3
    }

    /// <summary>
    /// ColumnName is 0, so an unset field selects names rather than ColumnSys.
    /// </summary>
    public enum ColumnNameMode
    {
        ColumnName = 0,
        ColumnSys = 1
    }

    /// <summary>
    /// UNKNOWN = 0 is followed by explicit values 1 to 10, with StatusLocations last.
    /// </summary>
    public enum FilterDataTypes
    {
        UNKNOWN = 0,
        Statuses = 1,
        Locations = 2,
        Groups = 3,
        CustomFields = 4,
        CustomFieldOptions = 5,
        Resources = 6,
        ResourceTypes = 7,
        Customers = 8,
        NoteOptions = 9,
        StatusLocations = 10
    }

    /// <summary>
    /// AllGuests is 0, so an unset mode reads as AllGuests.
    /// </summary>
    public enum GuestPopupNotificationMode
    {
        AllGuests = 0,
        OnlyGuestsWhoAsk_toSeeMe = 1
    }

    /// <summary>
    /// None = 0 is the default, and the three other options are 1 to 3.
    /// </summary>
    public enum ComOptions
    {
        None = 0,
        MagReader = 1,
        BIOScript = 2,
        PCPRox = 3
    }

    /// <summary>
    /// None is 0, so an unset field reads as None, not as LogOn or Setting.
    /// </summary>
    public enum GettingStarted
    {
        None = 0,
        LogOn = 1,
        Setting = 2
    }
}
