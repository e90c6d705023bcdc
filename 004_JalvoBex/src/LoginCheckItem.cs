/*
 * Turns the first table of a DataSet into a list of login records, one record per row, holding
 * user, organization, feature-flag, email and display settings. Create looks up each expected
 * column by name once. For every row it copies only the columns that exist and hold a value, so a
 * missing column or a DBNull cell leaves that field at its default. Every record keeps a reference
 * to the same source DataSet. The list is ordered by UserSys through the comparison members, which
 * place null and DBNull before any record. Dispose releases the shared DataSet.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using HelperLibrary;

namespace JalvoBex
{
	/// <summary>
	/// One UserSys ordering serves IComparable and both comparer interfaces. Neither Compare
	/// overload reads the instance it is called on, so any item can act as the comparer for a whole
	/// list.
	/// </summary>
	public class LoginCheckItem:IComparable, IComparer, IComparer<LoginCheckItem>, IDisposable
	{
        /// <summary>
        /// Integer fields are filled by Create with Convert.ToInt32 of their column. A missing
        /// column or a DBNull cell leaves them at 0.
        /// </summary>
        private int activeUser;
        private int activeOrganization;
        private int userSys;
        private int contactSys;
        private int organizationSys;
        private int primaryOrganizationSys;
        /// <summary>
        /// Flag-like integers such as this one keep the raw number from the row. They are not
        /// reduced to 0 or 1, so a stored 2 stays 2.
        /// </summary>
        private int notificationsDisabled;
        private int allowReceptionistCommentEdit;
        private int allowAutoFutureStatusUpdate;
        private int organizationLocationSys;
        /// <summary>
        /// Boolean fields are filled with Convert.ToBoolean. It accepts a bool, or a number where
        /// any non-zero value is true. For text it parses only "True" or "False", so a text cell
        /// holding "1" throws FormatException and stops Create.
        /// </summary>
        private bool showCustomerSearchTab;
        private bool showGuestLogTab;
        private bool showResourcesTab;
        private int chatDisabled;
        private int futureStatusDisabled;
        private int picturesDisabled;
        private int sortOrder;
        private int showLocation;
        private bool enableStatusCounter;
        private int serverTimeZoneOffset;
        private int searchAllOrganizations;
        private int hideStatusHistory;
        /// <summary>
        /// Kept as 1 or 0 behind the bool Intranet property, not as the raw column value.
        /// </summary>
        private int intranet;
        private bool marqueeScrolling;
        private bool marqueeFullScreenOnly;
        /// <summary>
        /// Three states: null means the Healthcare column was absent or DBNull, which is different
        /// from an explicit false.
        /// </summary>
        private bool? healthcare = null;
        private int showLunchTimes;
        private int disableCalendarSync;
        private int disableEditDeleteFutureStatus;
        private int showCustomerLocationInStatusComment;
        private int showCustomerLocationWithStatus;
        private int showLocationWithStatus;
        private int disableMyCustomers;
        private int onlyPromptForRequiredUpgrade;
        private int hideStatusHistoryForOtherUsers;
        private int encryptChat;
        /// <summary>
        /// Create never fills this field, so it stays null until a caller assigns PhoneStatus.
        /// </summary>
        private bool? phoneStatus = null;
        private int roundReturnTime;
        private int showCounterColAdmins;
        private int showCounterColAllUsers;
        private int disableStatusHistoryModifications;
        private int marqueeFontSize;
        private int marqueeScrollRate;
        private int inStatusSys;
        private int outStatusSys;
        private int unavailableStatusSys;
        private int interfaceSys;
        /// <summary>
        /// String fields get Convert.ToString of their column and stay null when the column is
        /// missing or DBNull.
        /// </summary>
        private string userName;
        /// <summary>
        /// Filled from the "Password" column. It is a separate field from plainTextPassword, which
        /// Create never sets.
        /// </summary>
        private string password;
        private string firstName;
        private string lastName;
        /// <summary>
        /// Raw pipe-delimited text from the row. It is parsed only when GroupSysList is read, so
        /// bad content shows up there rather than in Create.
        /// </summary>
        private string groupSysList;
        private string phone;
        private string ext;
        private string emailAddress;
        private string orgName;
        private string orgDescription;
        private string licenseKey;
        private string primaryOrgName;
        private string demoFromEmail;
        private string emailServer;
        private string tourFromEmail;
        private string purchaseFromEmail;
        private string notesFromEmail;
        private string serverWebAddress;
        private string supportFromEmail;
        private string emailFromName;
        private string supportToEmail;
        private string orgPicture;
        private string locationName;
        private string marqueeText;
        private string marqueeFontColorCode;
        private string settingsDateUpdated;
        private string versionString;
        private string skypeUsername;
        /// <summary>
        /// Create does not read this field; it stays null until CallHistorySys is assigned.
        /// </summary>
        private int? callHistorySys = null;
        /// <summary>
        /// Create does not fill this field; it is set only through WebServiceAddress.
        /// </summary>
        private string webserviceAddress;
        private string plainTextPassword;
        /// <summary>
        /// Each record built by one Create call holds the very same DataSet instance, including any
        /// tables beyond the first.
        /// </summary>
        private DataSet dataSet;

        public int? CallHistorySys
        {
            get { return callHistorySys; }
            set { callHistorySys = value; }
        }

        public bool? PhoneStatus
        {
            get { return phoneStatus; }
            set { phoneStatus = value; }
        }

        /// <summary>
        /// Callers can read the source DataSet, but only this class or a subclass can replace it.
        /// </summary>
        public DataSet DataSet
        {
            get { return dataSet; }
            protected set { dataSet = value; }
        }

        public int ActiveUser
		{
			set {this.activeUser = value;}
			get {return this.activeUser;}
		}
		
		public int ActiveOrganization
		{
			set {this.activeOrganization = value;}
			get {return this.activeOrganization;}
		}
		
		/// <summary>
		/// The sort key used by Compare, and therefore by CompareTo and the list ordering in
		/// Create.
		/// </summary>
		public int UserSys
		{
			set {this.userSys = value;}
			get {return this.userSys;}
		}
		
		public int ContactSys
		{
			set {this.contactSys = value;}
			get {return this.contactSys;}
		}
		
		public int OrganizationSys
		{
			set {this.organizationSys = value;}
			get {return this.organizationSys;}
		}
		
		public int PrimaryOrganizationSys
		{
			set {this.primaryOrganizationSys = value;}
			get {return this.primaryOrganizationSys;}
		}

        public string SkypeUsername
        {
            get { return skypeUsername; }
            set { skypeUsername = value; }
        }

        public int OrganizationLocationSys
        {
            set { this.organizationLocationSys = value; }
            get { return this.organizationLocationSys; }
        }

        public int ServerTimeZoneOffset
        {
            set { this.serverTimeZoneOffset = value; }
            get { return this.serverTimeZoneOffset; }
        }

        public bool? Healthcare
        {
            set { this.healthcare = value; }
            get { return this.healthcare; }
        }

        /// <summary>
        /// Converts between the stored integer and a bool. A stored 1 reads as true, and 0 or any
        /// other number reads as false. Setting true stores 1, setting false stores 0.
        /// </summary>
        public bool Intranet
        {
            get { return intranet == 1; }
            set { intranet = value ? 1 : 0; }
        }

        public int InterfaceSys
        {
            get { return interfaceSys; }
            set { interfaceSys = value; }
        }
		
		/// <summary>
		/// Also serves as the text that ToString returns.
		/// </summary>
		public string UserName
		{
			set {this.userName = value;}
			get {return this.userName;}
		}
		
		public string Password
		{
			set {this.password = value;}
			get {return this.password;}
		}
		
		public string FirstName
		{
			set {this.firstName = value;}
			get {return this.firstName;}
		}
		
		public string LastName
		{
			set {this.lastName = value;}
			get {return this.lastName;}
		}

        /// <summary>
        /// Read-only view of the group ids, parsed fresh from the raw text on every access. Create
        /// is the only place in this class that fills that text.
        /// </summary>
        public List<int> GroupSysList
        {
            get
            {
                // A new list is built on every read, so adding to or removing from the returned
                // list never changes the record. A null or empty string gives an empty list.
                List<int> sl = new List<int>();
                if (!String.IsNullOrEmpty(groupSysList))
                {
                    // Example: " 4|9||12 " splits into " 4", "9" and "12 ", because
                    // RemoveEmptyEntries drops the empty piece between the two pipes. Trimming
                    // then gives 4, 9 and 12. A piece made only of spaces, as in "4| |9", survives
                    // the split, trims to "", and makes Convert.ToInt32 throw FormatException.
                    foreach (string line in groupSysList.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries))
                    {
                        sl.Add(Convert.ToInt32(line.Trim()));
                    }
                }
                return sl;
            }
        }
		
		public string Phone
		{
			set {this.phone = value;}
			get {return this.phone;}
		}
		
		public string Ext
		{
			set {this.ext = value;}
			get {return this.ext;}
		}
		
		public string EmailAddress
		{
			set {this.emailAddress = value;}
			get {return this.emailAddress;}
		}
		
		public string OrgName
		{
			set {this.orgName = value;}
			get {return this.orgName;}
		}
		
		public string OrgDescription
		{
			set {this.orgDescription = value;}
			get {return this.orgDescription;}
		}
		
		public string LicenseKey
		{
			set {this.licenseKey = value;}
			get {return this.licenseKey;}
		}
		
		public string PrimaryOrgName
		{
			set {this.primaryOrgName = value;}
			get {return this.primaryOrgName;}
		}
		
		/// <summary>
		/// Not filled by Create; only a caller sets it.
		/// </summary>
		public string WebServiceAddress
		{
			set {this.webserviceAddress = value;}
			get {return this.webserviceAddress;}
		}
		
		/// <summary>
		/// Not filled by Create, and independent of Password, which Create does fill.
		/// </summary>
		public string PlainTextPassword
		{
			set {this.plainTextPassword = value;}
			get {return this.plainTextPassword;}
		}

        /// <summary>
        /// With the constructor private, records can be made only by code inside this class, which
        /// in practice means Create.
        /// </summary>
        private LoginCheckItem()
        {
        }

        /// <summary>
        /// Builds one record per row of the first table. Each record links back to ds, and the list
        /// is sorted by UserSys before it is returned.
        /// </summary>
        public static ArrayList<LoginCheckItem> Create(DataSet ds)
        {
            // A null DataSet, or one with no tables, returns null rather than an empty list, so
            // callers must test for null. A first table with no rows gives an empty list instead.
            if (ds == null || ds.Tables.Count == 0)
            {
                return null;
            }

            // Only the first table is read. Other tables are ignored here but stay alive inside
            // the DataSet that every record references.
            DataTable table = ds.Tables[0];

            // Capacity is preset to the row count, and the finished list holds exactly one record
            // per row.
            ArrayList<LoginCheckItem> list = new ArrayList<LoginCheckItem>(table.Rows.Count);

            LoginCheckItem loginCheck;

            // Column positions are resolved once, before the row loop. IndexOf returns -1 for a
            // missing column, and every per-row check tests for that, so a column that is not
            // present simply leaves its field untouched.
            int activeUserIndex = table.Columns.IndexOf("ActiveUser");
            int activeOrganizationIndex = table.Columns.IndexOf("ActiveOrganization");
            int userSysIndex = table.Columns.IndexOf("UserSys");
            int contactSysIndex = table.Columns.IndexOf("ContactSys");
            int organizationSysIndex = table.Columns.IndexOf("OrganizationSys");
            int primaryOrganizationSysIndex = table.Columns.IndexOf("PrimaryOrganizationSys");
            int notificationsDisabledIndex = table.Columns.IndexOf("NotificationsDisabled");
            int allowReceptionistCommentEditIndex = table.Columns.IndexOf("AllowReceptionistCommentEdit");
            int allowAutoFutureStatusUpdateIndex = table.Columns.IndexOf("AllowAutoFutureStatusUpdate");
            int organizationLocationSysIndex = table.Columns.IndexOf("OrganizationLocationSys");
            // These local names differ from the column names they look up; the string passed to
            // IndexOf is the real column name, here "ShowCustomerSearchTab".
            int customerSearchTabEnabledIndex = table.Columns.IndexOf("ShowCustomerSearchTab");
            int guestLogTabEnabledIndex = table.Columns.IndexOf("ShowGuestLogTab");
            int resourcesTabEnabledIndex = table.Columns.IndexOf("ShowResourcesTab");
            int chatDisabledIndex = table.Columns.IndexOf("ChatDisabled");
            int futureStatusDisabledIndex = table.Columns.IndexOf("FutureStatusDisabled");
            int picturesDisabledIndex = table.Columns.IndexOf("PicturesDisabled");
            int sortOrderIndex = table.Columns.IndexOf("SortOrder");
            int showLocationIndex = table.Columns.IndexOf("ShowLocation");
            int statusCounterIndex = table.Columns.IndexOf("EnableStatusCounter");
            int serverTimeZoneOffsetIndex = table.Columns.IndexOf("ServerTimeZoneOffset");
            int searchAllOrgIndex = table.Columns.IndexOf("SearchAllOrganizations");
            int hideStatusHistoryIndex = table.Columns.IndexOf("HideStatusHistory");
            int intranetIndex = table.Columns.IndexOf("Intranet");
            int scrollingIndex = table.Columns.IndexOf("MarqueeScrolling");
            int healthcareIndex = table.Columns.IndexOf("Healthcare");
            int skypeUsernameIndex = table.Columns.IndexOf("SkypeUsername");
            int fullScreenOnlyIndex = table.Columns.IndexOf("MarqueeFullScreenOnly");
            // The local showLunchTimelsIndex looks up the column "ShowLunchTimes".
            int showLunchTimelsIndex = table.Columns.IndexOf("ShowLunchTimes");
            int disableCalendarSyncIndex = table.Columns.IndexOf("DisableCalendarSync");
            int disableEditDeleteFutureStatusIndex = table.Columns.IndexOf("DisableEditDeleteFutureStatus");
            int showCustomerLocationInStatusCommentIndex = table.Columns.IndexOf("ShowCustomerLocationInStatusComment");
            int showCustomerLocationWithStatusIndex = table.Columns.IndexOf("ShowCustomerLocationWithStatus");
            int showLocationWithStatusIndex = table.Columns.IndexOf("ShowLocationWithStatus");
            int disableMyCustomersIndex = table.Columns.IndexOf("DisableMyCustomers");
            int onlyPromptForRequiredUpgradeIndex = table.Columns.IndexOf("OnlyPromptForRequiredUpgrade");
            int hideStatusHistoryForOtherUsersIndex = table.Columns.IndexOf("HideStatusHistoryForOtherUsers");
            int encryptChatIndex = table.Columns.IndexOf("EncryptChat");
            int roundReturnTimeIndex = table.Columns.IndexOf("RoundReturnTime");
            int showCounterColAdminsIndex = table.Columns.IndexOf("ShowCounterColAdmins");
            int showCounterColAllUsersIndex = table.Columns.IndexOf("ShowCounterColAllUsers");
            int disableStatusHistoryModificationsIndex = table.Columns.IndexOf("DisableStatusHistoryModifications");
            int marqueeFontSizeIndex = table.Columns.IndexOf("MarqueeFontSize");
            int marqueeScrollRateIndex = table.Columns.IndexOf("MarqueeScrollRate");
            int inStatusSysIndex = table.Columns.IndexOf("InStatusSys");
            int outStatusSysIndex = table.Columns.IndexOf("OutStatusSys");
            int unavailableStatusSysIndex = table.Columns.IndexOf("UnavailableStatusSys");
            int interfaceSysIndex = table.Columns.IndexOf("InterfaceSys");
            int userNameIndex = table.Columns.IndexOf("UserName");
            int passwordIndex = table.Columns.IndexOf("Password");
            int firstNameIndex = table.Columns.IndexOf("FirstName");
            int lastNameIndex = table.Columns.IndexOf("LastName");
            int groupSysListIndex = table.Columns.IndexOf("GroupSysList");
            int phoneIndex = table.Columns.IndexOf("Phone");
            int extIndex = table.Columns.IndexOf("Ext");
            int emailIndex = table.Columns.IndexOf("EmailAddress");
            int orgNameIndex = table.Columns.IndexOf("OrgName");
            int orgDescriptionIndex = table.Columns.IndexOf("OrgDescription");
            int licenseKeyIndex = table.Columns.IndexOf("LicenseKey");
            int primaryOrgNameIndex = table.Columns.IndexOf("PrimaryOrgName");
            int demoFromEmailIndex = table.Columns.IndexOf("DemoFromEmail");
            int emailServerIndex = table.Columns.IndexOf("EmailServer");
            int tourFromEmailIndex = table.Columns.IndexOf("TourFromEmail");
            int purchaseFromEmailIndex = table.Columns.IndexOf("PurchaseFromEmail");
            int notesFromEmailIndex = table.Columns.IndexOf("NotesFromEmail");
            int serverWebAddressIndex = table.Columns.IndexOf("ServerWebAddress");
            int supportFromEmailIndex = table.Columns.IndexOf("SupportFromEmail");
            int emailFromNameIndex = table.Columns.IndexOf("EmailFromName");
            int supportToEmailIndex = table.Columns.IndexOf("SupportToEmail");
            int orgPictureIndex = table.Columns.IndexOf("OrgPicture");
            int locationNameIndex = table.Columns.IndexOf("LocationName");
            int marqueeTextIndex = table.Columns.IndexOf("MarqueeText");
            int marqueeFontColorCodeIndex = table.Columns.IndexOf("MarqueeFontColorCode");
            int settingsDateUpdatedIndex = table.Columns.IndexOf("SettingsDateUpdated");
            int versionStringIndex = table.Columns.IndexOf("VersionString");

            // Each row gets a fresh record, so values never carry over from a previous row.
            foreach (DataRow dataRow in table.Rows)
            {                
                loginCheck = new LoginCheckItem();
                // The same ds reference is stored on each record, so they all share one DataSet.
                loginCheck.DataSet = ds;
                // Each column uses the same guard: the column exists, the cell is not null, and
                // the cell is not DBNull. Only then is the value converted. Convert.ToInt32 rounds
                // fractional numbers to the nearest even integer, so 2.5 becomes 2 and 3.7 becomes
                // 4. Non-numeric text throws FormatException, which abandons the whole Create
                // call.
                if ((activeUserIndex >= 0) && (dataRow[activeUserIndex] != null) && !(dataRow[activeUserIndex] is DBNull))
                {
                    loginCheck.ActiveUser = Convert.ToInt32(dataRow[activeUserIndex]);
                }
                if ((activeOrganizationIndex >= 0) && (dataRow[activeOrganizationIndex] != null) && !(dataRow[activeOrganizationIndex] is DBNull))
                {
                    loginCheck.ActiveOrganization = Convert.ToInt32(dataRow[activeOrganizationIndex]);
                }
                if ((userSysIndex >= 0) && (dataRow[userSysIndex] != null) && !(dataRow[userSysIndex] is DBNull))
                {
                    loginCheck.UserSys = Convert.ToInt32(dataRow[userSysIndex]);
                }
                if ((contactSysIndex >= 0) && (dataRow[contactSysIndex] != null) && !(dataRow[contactSysIndex] is DBNull))
                {
                    loginCheck.ContactSys = Convert.ToInt32(dataRow[contactSysIndex]);
                }
                if ((organizationSysIndex >= 0) && (dataRow[organizationSysIndex] != null) && !(dataRow[organizationSysIndex] is DBNull))
                {
                    loginCheck.OrganizationSys = Convert.ToInt32(dataRow[organizationSysIndex]);
                }
                if ((primaryOrganizationSysIndex >= 0) && (dataRow[primaryOrganizationSysIndex] != null) && !(dataRow[primaryOrganizationSysIndex] is DBNull))
                {
                    loginCheck.PrimaryOrganizationSys = Convert.ToInt32(dataRow[primaryOrganizationSysIndex]);
                }
                if ((notificationsDisabledIndex >= 0) && (dataRow[notificationsDisabledIndex] != null) && !(dataRow[notificationsDisabledIndex] is DBNull))
                {
                    // Settings that have no public property are written straight into the private
                    // fields. This works because Create is a member of the same class.
                    loginCheck.notificationsDisabled = Convert.ToInt32(dataRow[notificationsDisabledIndex]);
                }
                if ((allowReceptionistCommentEditIndex >= 0) && (dataRow[allowReceptionistCommentEditIndex] != null) && !(dataRow[allowReceptionistCommentEditIndex] is DBNull))
                {
                    loginCheck.allowReceptionistCommentEdit = Convert.ToInt32(dataRow[allowReceptionistCommentEditIndex]);
                }
                if ((allowAutoFutureStatusUpdateIndex >= 0) && (dataRow[allowAutoFutureStatusUpdateIndex] != null) && !(dataRow[allowAutoFutureStatusUpdateIndex] is DBNull))
                {
                    loginCheck.allowAutoFutureStatusUpdate = Convert.ToInt32(dataRow[allowAutoFutureStatusUpdateIndex]);
                }
                if ((organizationLocationSysIndex >= 0) && (dataRow[organizationLocationSysIndex] != null) && !(dataRow[organizationLocationSysIndex] is DBNull))
                {
                    loginCheck.OrganizationLocationSys = Convert.ToInt32(dataRow[organizationLocationSysIndex]);
                }
                if ((chatDisabledIndex >= 0) && (dataRow[chatDisabledIndex] != null) && !(dataRow[chatDisabledIndex] is DBNull))
                {
                    loginCheck.chatDisabled = Convert.ToInt32(dataRow[chatDisabledIndex]);
                }
                if ((futureStatusDisabledIndex >= 0) && (dataRow[futureStatusDisabledIndex] != null) && !(dataRow[futureStatusDisabledIndex] is DBNull))
                {
                    loginCheck.futureStatusDisabled = Convert.ToInt32(dataRow[futureStatusDisabledIndex]);
                }
                if ((picturesDisabledIndex >= 0) && (dataRow[picturesDisabledIndex] != null) && !(dataRow[picturesDisabledIndex] is DBNull))
                {
                    loginCheck.picturesDisabled = Convert.ToInt32(dataRow[picturesDisabledIndex]);
                }
                if ((sortOrderIndex >= 0) && (dataRow[sortOrderIndex] != null) && !(dataRow[sortOrderIndex] is DBNull))
                {
                    loginCheck.sortOrder = Convert.ToInt32(dataRow[sortOrderIndex]);
                }
                if ((showLocationIndex >= 0) && (dataRow[showLocationIndex] != null) && !(dataRow[showLocationIndex] is DBNull))
                {
                    loginCheck.showLocation = Convert.ToInt32(dataRow[showLocationIndex]);
                }
                // Stored as whatever integer the row holds, with no change of units or range.
                if ((serverTimeZoneOffsetIndex >= 0) && (dataRow[serverTimeZoneOffsetIndex] != null) && !(dataRow[serverTimeZoneOffsetIndex] is DBNull))
                {
                    loginCheck.ServerTimeZoneOffset = Convert.ToInt32(dataRow[serverTimeZoneOffsetIndex]);
                }
                if ((searchAllOrgIndex >= 0) && (dataRow[searchAllOrgIndex] != null) && !(dataRow[searchAllOrgIndex] is DBNull))
                {
                    loginCheck.searchAllOrganizations = Convert.ToInt32(dataRow[searchAllOrgIndex]);
                }
                if ((hideStatusHistoryIndex >= 0) && (dataRow[hideStatusHistoryIndex] != null) && !(dataRow[hideStatusHistoryIndex] is DBNull))
                {
                    loginCheck.hideStatusHistory = Convert.ToInt32(dataRow[hideStatusHistoryIndex]);
                }
                if ((intranetIndex >= 0) && (dataRow[intranetIndex] != null) && !(dataRow[intranetIndex] is DBNull))
                {
                    // Only an exact 1 turns the flag on. A cell holding 0, 2 or -1 gives false,
                    // which the setter stores as 0.
                    loginCheck.Intranet = (Convert.ToInt32(dataRow[intranetIndex]) == 1);
                }
                if ((showLunchTimelsIndex >= 0) && (dataRow[showLunchTimelsIndex] != null) && !(dataRow[showLunchTimelsIndex] is DBNull))
                {
                    loginCheck.showLunchTimes = Convert.ToInt32(dataRow[showLunchTimelsIndex]);
                }
                if ((disableCalendarSyncIndex >= 0) && (dataRow[disableCalendarSyncIndex] != null) && !(dataRow[disableCalendarSyncIndex] is DBNull))
                {
                    loginCheck.disableCalendarSync = Convert.ToInt32(dataRow[disableCalendarSyncIndex]);
                }
                if ((disableEditDeleteFutureStatusIndex >= 0) && (dataRow[disableEditDeleteFutureStatusIndex] != null) && !(dataRow[disableEditDeleteFutureStatusIndex] is DBNull))
                {
                    loginCheck.disableEditDeleteFutureStatus = Convert.ToInt32(dataRow[disableEditDeleteFutureStatusIndex]);
                }
                if ((showCustomerLocationInStatusCommentIndex >= 0) && (dataRow[showCustomerLocationInStatusCommentIndex] != null) && !(dataRow[showCustomerLocationInStatusCommentIndex] is DBNull))
                {
                    loginCheck.showCustomerLocationInStatusComment = Convert.ToInt32(dataRow[showCustomerLocationInStatusCommentIndex]);
                }
                if ((showCustomerLocationWithStatusIndex >= 0) && (dataRow[showCustomerLocationWithStatusIndex] != null) && !(dataRow[showCustomerLocationWithStatusIndex] is DBNull))
                {
                    loginCheck.showCustomerLocationWithStatus = Convert.ToInt32(dataRow[showCustomerLocationWithStatusIndex]);
                }
                if ((showLocationWithStatusIndex >= 0) && (dataRow[showLocationWithStatusIndex] != null) && !(dataRow[showLocationWithStatusIndex] is DBNull))
                {
                    loginCheck.showLocationWithStatus = Convert.ToInt32(dataRow[showLocationWithStatusIndex]);
                }
                if ((disableMyCustomersIndex >= 0) && (dataRow[disableMyCustomersIndex] != null) && !(dataRow[disableMyCustomersIndex] is DBNull))
                {
                    loginCheck.disableMyCustomers = Convert.ToInt32(dataRow[disableMyCustomersIndex]);
                }
                if ((onlyPromptForRequiredUpgradeIndex >= 0) && (dataRow[onlyPromptForRequiredUpgradeIndex] != null) && !(dataRow[onlyPromptForRequiredUpgradeIndex] is DBNull))
                {
                    loginCheck.onlyPromptForRequiredUpgrade = Convert.ToInt32(dataRow[onlyPromptForRequiredUpgradeIndex]);
                }
                if ((hideStatusHistoryForOtherUsersIndex >= 0) && (dataRow[hideStatusHistoryForOtherUsersIndex] != null) && !(dataRow[hideStatusHistoryForOtherUsersIndex] is DBNull))
                {
                    loginCheck.hideStatusHistoryForOtherUsers = Convert.ToInt32(dataRow[hideStatusHistoryForOtherUsersIndex]);
                }
                if ((encryptChatIndex >= 0) && (dataRow[encryptChatIndex] != null) && !(dataRow[encryptChatIndex] is DBNull))
                {
                    loginCheck.encryptChat = Convert.ToInt32(dataRow[encryptChatIndex]);
                }                
                // String columns go through Convert.ToString, which gives the text form of the
                // cell, so a numeric cell holding 42 becomes "42".
                if ((skypeUsernameIndex >= 0) && (dataRow[skypeUsernameIndex] != null) && !(dataRow[skypeUsernameIndex] is DBNull))
                {
                    loginCheck.SkypeUsername = Convert.ToString(dataRow[skypeUsernameIndex]);
                }
                if ((roundReturnTimeIndex >= 0) && (dataRow[roundReturnTimeIndex] != null) && !(dataRow[roundReturnTimeIndex] is DBNull))
                {
                    loginCheck.roundReturnTime = Convert.ToInt32(dataRow[roundReturnTimeIndex]);
                }
                if ((showCounterColAdminsIndex >= 0) && (dataRow[showCounterColAdminsIndex] != null) && !(dataRow[showCounterColAdminsIndex] is DBNull))
                {
                    loginCheck.showCounterColAdmins = Convert.ToInt32(dataRow[showCounterColAdminsIndex]);
                }
                if ((showCounterColAllUsersIndex >= 0) && (dataRow[showCounterColAllUsersIndex] != null) && !(dataRow[showCounterColAllUsersIndex] is DBNull))
                {
                    loginCheck.showCounterColAllUsers = Convert.ToInt32(dataRow[showCounterColAllUsersIndex]);
                }
                if ((disableStatusHistoryModificationsIndex >= 0) && (dataRow[disableStatusHistoryModificationsIndex] != null) && !(dataRow[disableStatusHistoryModificationsIndex] is DBNull))
                {
                    loginCheck.disableStatusHistoryModifications = Convert.ToInt32(dataRow[disableStatusHistoryModificationsIndex]);
                }
                if ((marqueeFontSizeIndex >= 0) && (dataRow[marqueeFontSizeIndex] != null) && !(dataRow[marqueeFontSizeIndex] is DBNull))
                {
                    loginCheck.marqueeFontSize = Convert.ToInt32(dataRow[marqueeFontSizeIndex]);
                }
                if ((marqueeScrollRateIndex >= 0) && (dataRow[marqueeScrollRateIndex] != null) && !(dataRow[marqueeScrollRateIndex] is DBNull))
                {
                    loginCheck.marqueeScrollRate = Convert.ToInt32(dataRow[marqueeScrollRateIndex]);
                }
                if ((inStatusSysIndex >= 0) && (dataRow[inStatusSysIndex] != null) && !(dataRow[inStatusSysIndex] is DBNull))
                {
                    loginCheck.inStatusSys = Convert.ToInt32(dataRow[inStatusSysIndex]);
                }
                if ((outStatusSysIndex >= 0) && (dataRow[outStatusSysIndex] != null) && !(dataRow[outStatusSysIndex] is DBNull))
                {
                    loginCheck.outStatusSys = Convert.ToInt32(dataRow[outStatusSysIndex]);
                }
                if ((unavailableStatusSysIndex >= 0) && (dataRow[unavailableStatusSysIndex] != null) && !(dataRow[unavailableStatusSysIndex] is DBNull))
                {
                    loginCheck.unavailableStatusSys = Convert.ToInt32(dataRow[unavailableStatusSysIndex]);
                }
                if ((interfaceSysIndex >= 0) && (dataRow[interfaceSysIndex] != null) && !(dataRow[interfaceSysIndex] is DBNull))
                {
                    loginCheck.InterfaceSys = Convert.ToInt32(dataRow[interfaceSysIndex]);
                }
                // The login name assigned here also becomes the record's ToString text.
                if ((userNameIndex >= 0) && (dataRow[userNameIndex] != null) && !(dataRow[userNameIndex] is DBNull))
                {
                    loginCheck.UserName = Convert.ToString(dataRow[userNameIndex]);
                }
                if ((passwordIndex >= 0) && (dataRow[passwordIndex] != null) && !(dataRow[passwordIndex] is DBNull))
                {
                    loginCheck.Password = Convert.ToString(dataRow[passwordIndex]);
                }
                if ((firstNameIndex >= 0) && (dataRow[firstNameIndex] != null) && !(dataRow[firstNameIndex] is DBNull))
                {
                    loginCheck.FirstName = Convert.ToString(dataRow[firstNameIndex]);
                }
                if ((lastNameIndex >= 0) && (dataRow[lastNameIndex] != null) && !(dataRow[lastNameIndex] is DBNull))
                {
                    loginCheck.LastName = Convert.ToString(dataRow[lastNameIndex]);
                }
                if ((groupSysListIndex >= 0) && (dataRow[groupSysListIndex] != null) && !(dataRow[groupSysListIndex] is DBNull))
                {
                    // The pipe-delimited text is stored as it is, with no parsing here, so a
                    // malformed list does not stop Create and fails only when GroupSysList is
                    // read.
                    loginCheck.groupSysList = Convert.ToString(dataRow[groupSysListIndex]);
                }
                if ((phoneIndex >= 0) && (dataRow[phoneIndex] != null) && !(dataRow[phoneIndex] is DBNull))
                {
                    loginCheck.Phone = Convert.ToString(dataRow[phoneIndex]);
                }
                if ((extIndex >= 0) && (dataRow[extIndex] != null) && !(dataRow[extIndex] is DBNull))
                {
                    loginCheck.Ext = Convert.ToString(dataRow[extIndex]);
                }
                if ((emailIndex >= 0) && (dataRow[emailIndex] != null) && !(dataRow[emailIndex] is DBNull))
                {
                    loginCheck.EmailAddress = Convert.ToString(dataRow[emailIndex]);
                }
                if ((orgNameIndex >= 0) && (dataRow[orgNameIndex] != null) && !(dataRow[orgNameIndex] is DBNull))
                {
                    loginCheck.OrgName = Convert.ToString(dataRow[orgNameIndex]);
                }
                if ((orgDescriptionIndex >= 0) && (dataRow[orgDescriptionIndex] != null) && !(dataRow[orgDescriptionIndex] is DBNull))
                {
                    loginCheck.OrgDescription = Convert.ToString(dataRow[orgDescriptionIndex]);
                }
                if ((licenseKeyIndex >= 0) && (dataRow[licenseKeyIndex] != null) && !(dataRow[licenseKeyIndex] is DBNull))
                {
                    // Written to the field directly; the LicenseKey property reads this same
                    // field.
                    loginCheck.licenseKey = Convert.ToString(dataRow[licenseKeyIndex]);
                }
                if ((primaryOrgNameIndex >= 0) && (dataRow[primaryOrgNameIndex] != null) && !(dataRow[primaryOrgNameIndex] is DBNull))
                {
                    loginCheck.PrimaryOrgName = Convert.ToString(dataRow[primaryOrgNameIndex]);
                }
                if ((demoFromEmailIndex >= 0) && (dataRow[demoFromEmailIndex] != null) && !(dataRow[demoFromEmailIndex] is DBNull))
                {
                    loginCheck.demoFromEmail = Convert.ToString(dataRow[demoFromEmailIndex]);
                }
                if ((emailServerIndex >= 0) && (dataRow[emailServerIndex] != null) && !(dataRow[emailServerIndex] is DBNull))
                {
                    loginCheck.emailServer = Convert.ToString(dataRow[emailServerIndex]);
                }
                if ((tourFromEmailIndex >= 0) && (dataRow[tourFromEmailIndex] != null) && !(dataRow[tourFromEmailIndex] is DBNull))
                {
                    loginCheck.tourFromEmail = Convert.ToString(dataRow[tourFromEmailIndex]);
                }
                if ((purchaseFromEmailIndex >= 0) && (dataRow[purchaseFromEmailIndex] != null) && !(dataRow[purchaseFromEmailIndex] is DBNull))
                {
                    loginCheck.purchaseFromEmail = Convert.ToString(dataRow[purchaseFromEmailIndex]);
                }
                if ((notesFromEmailIndex >= 0) && (dataRow[notesFromEmailIndex] != null) && !(dataRow[notesFromEmailIndex] is DBNull))
                {
                    loginCheck.notesFromEmail = Convert.ToString(dataRow[notesFromEmailIndex]);
                }
                if ((serverWebAddressIndex >= 0) && (dataRow[serverWebAddressIndex] != null) && !(dataRow[serverWebAddressIndex] is DBNull))
                {
                    loginCheck.serverWebAddress = Convert.ToString(dataRow[serverWebAddressIndex]);
                }
                if ((supportFromEmailIndex >= 0) && (dataRow[supportFromEmailIndex] != null) && !(dataRow[supportFromEmailIndex] is DBNull))
                {
                    loginCheck.supportFromEmail = Convert.ToString(dataRow[supportFromEmailIndex]);
                }
                if ((emailFromNameIndex >= 0) && (dataRow[emailFromNameIndex] != null) && !(dataRow[emailFromNameIndex] is DBNull))
                {
                    loginCheck.emailFromName = Convert.ToString(dataRow[emailFromNameIndex]);
                }
                if ((supportToEmailIndex >= 0) && (dataRow[supportToEmailIndex] != null) && !(dataRow[supportToEmailIndex] is DBNull))
                {
                    loginCheck.supportToEmail = Convert.ToString(dataRow[supportToEmailIndex]);
                }
                if ((orgPictureIndex >= 0) && (dataRow[orgPictureIndex] != null) && !(dataRow[orgPictureIndex] is DBNull))
                {
                    loginCheck.orgPicture = Convert.ToString(dataRow[orgPictureIndex]);
                }
                if ((locationNameIndex >= 0) && (dataRow[locationNameIndex] != null) && !(dataRow[locationNameIndex] is DBNull))
                {
                    loginCheck.locationName = Convert.ToString(dataRow[locationNameIndex]);
                }
                if ((marqueeTextIndex >= 0) && (dataRow[marqueeTextIndex] != null) && !(dataRow[marqueeTextIndex] is DBNull))
                {
                    loginCheck.marqueeText = Convert.ToString(dataRow[marqueeTextIndex]);
                }
                if ((marqueeFontColorCodeIndex >= 0) && (dataRow[marqueeFontColorCodeIndex] != null) && !(dataRow[marqueeFontColorCodeIndex] is DBNull))
                {
                    loginCheck.marqueeFontColorCode = Convert.ToString(dataRow[marqueeFontColorCodeIndex]);
                }
                if ((settingsDateUpdatedIndex >= 0) && (dataRow[settingsDateUpdatedIndex] != null) && !(dataRow[settingsDateUpdatedIndex] is DBNull))
                {
                    loginCheck.settingsDateUpdated = Convert.ToString(dataRow[settingsDateUpdatedIndex]);
                }
                if ((versionStringIndex >= 0) && (dataRow[versionStringIndex] != null) && !(dataRow[versionStringIndex] is DBNull))
                {
                    loginCheck.versionString = Convert.ToString(dataRow[versionStringIndex]);
                }
                // The boolean columns are converted last, with Convert.ToBoolean. The text "True"
                // or any non-zero number gives true, while a text "1" throws.
                if ((customerSearchTabEnabledIndex >= 0) && (dataRow[customerSearchTabEnabledIndex] != null) && !(dataRow[customerSearchTabEnabledIndex] is DBNull))
                {
                    loginCheck.showCustomerSearchTab = Convert.ToBoolean(dataRow[customerSearchTabEnabledIndex]);
                }
                if ((guestLogTabEnabledIndex >= 0) && (dataRow[guestLogTabEnabledIndex] != null) && !(dataRow[guestLogTabEnabledIndex] is DBNull))
                {
                    loginCheck.showGuestLogTab = Convert.ToBoolean(dataRow[guestLogTabEnabledIndex]);
                }
                if ((resourcesTabEnabledIndex >= 0) && (dataRow[resourcesTabEnabledIndex] != null) && !(dataRow[resourcesTabEnabledIndex] is DBNull))
                {
                    loginCheck.showResourcesTab = Convert.ToBoolean(dataRow[resourcesTabEnabledIndex]);
                }
                if ((statusCounterIndex >= 0) && (dataRow[statusCounterIndex] != null) && !(dataRow[statusCounterIndex] is DBNull))
                {
                    loginCheck.enableStatusCounter = Convert.ToBoolean(dataRow[statusCounterIndex]);
                }
                if ((scrollingIndex >= 0) && (dataRow[scrollingIndex] != null) && !(dataRow[scrollingIndex] is DBNull))
                {
                    loginCheck.marqueeScrolling = Convert.ToBoolean(dataRow[scrollingIndex]);
                }
                if ((fullScreenOnlyIndex >= 0) && (dataRow[fullScreenOnlyIndex] != null) && !(dataRow[fullScreenOnlyIndex] is DBNull))
                {
                    loginCheck.marqueeFullScreenOnly = Convert.ToBoolean(dataRow[fullScreenOnlyIndex]);
                }

                // Healthcare is set only when a usable cell exists. Otherwise it stays null,
                // keeping "not provided" apart from false. The conversion comes from the
                // AdvConvert helper rather than Convert.
                if ((healthcareIndex >= 0) && (dataRow[healthcareIndex] != null) && !(dataRow[healthcareIndex] is DBNull))
                {
                     loginCheck.Healthcare = AdvConvert.ToBoolean(dataRow[healthcareIndex]);
                }

                // After every row is added, the list is sorted through the non-generic ArrayList
                // Sort, which calls each record's CompareTo to get ascending UserSys. That sort is
                // not stable, so records with equal UserSys can come out in any relative order.
                list.Add(loginCheck);
            }

            ((ArrayList)list).Sort();

            // The returned list holds one record per row of the first table.
            return list;
        }

        #region IComparable Members

        /// <summary>
        /// Compares this record with obj using the shared rules. A null or DBNull obj returns 1, so
        /// this record sorts after it. A non-null obj of any other type makes the cast in Compare
        /// throw InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Compare(this, obj);
        }

        #endregion

        #region IComparer Members

        /// <summary>
        /// The typed overload forwards to the object overload, so both follow the same null
        /// handling and UserSys ordering.
        /// </summary>
        public int Compare(LoginCheckItem x, LoginCheckItem y)
        {
            return Compare((object)x, (object)y);
        }

        /// <summary>
        /// Null and DBNull come before any record, and two of them count as equal. Example: (null,
        /// null) gives 0, (null, record) gives -1, and (record, DBNull) gives 1. Otherwise both
        /// arguments must be LoginCheckItem, or the cast throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            if ((x == null) || (x is DBNull))
            {
                if ((y == null) || (y is DBNull))
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else if ((y == null) || (y is DBNull))
            {
                return 1;
            }

            // int.CompareTo gives a negative, zero or positive result. Example: UserSys 5 against
            // 12 is negative, so the record with 5 sorts first.
            return ((LoginCheckItem)x).UserSys.CompareTo(((LoginCheckItem)y).UserSys);
        }

        #endregion

        /// <summary>
        /// The text form is the user name; ToString does not include any other field.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(UserName);
        }

        /// <summary>
        /// Disposes the DataSet this record holds. Since all records from one Create call share
        /// that DataSet, disposing any one of them disposes it for the rest, although their fields
        /// still point to it.
        /// </summary>
        public void Dispose()
        {
            if (dataSet != null)
            {
                dataSet.Dispose();
                // Clearing the field makes a second Dispose do nothing, and DataSet reads as null
                // from then on.
                dataSet = null;
            }
        }
    }
}
