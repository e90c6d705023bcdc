/*
 * Carries one contact's status record (identity and name parts, status, roll call, return date,
 * contact details and group membership) and turns the raw fields into display text. Several string
 * properties have a lazily built companion, either a parsed group list or a parsed Color. Each
 * companion is cached in a private field that the string's setter clears, so it is rebuilt on the
 * next read. Date and time text goes through the static FormatDate and FormatTime, which fall back
 * to the Global formats. Sorting uses ContactSys, hashing uses UserSys, and equality is handed to
 * a static ObjectComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.Drawing;
using System.Data;

using HelperLibrary;
using HelperLibrary.Attributes;
using GlobalLibrary;
using JalvoBex.EvtaRioService;

namespace JalvoBex.BasicData
{
    /// <summary>
    /// This is a basic data class that corresponds to a user status.
    /// </summary>
    public class BDUsersStatuses : IComparable, IComparable<BDUsersStatuses>, IComparer, IComparer<BDUsersStatuses>, IBasicData, IBDSyncItem, IEqualityComparer
    {
        #region Constructor
		private string groupSysList;
        private string groupList;
        private string previousGroupSysList;
        /// <summary>
        /// Setting the code clears the cached statusColor, so StatusColor parses the new value on
        /// its next read.
        /// </summary>
        public string ColorCode {
            get { return colorCode; }
            set {
                colorCode = value;
                // reset color flag
                statusColor = null;
            }
        }
        private string colorCode;
		private List<int> groupSysCollection;
        private List<int> previousGroupSysCollection;
        private List<string> groupCollection;
        /// <summary>
        /// Setting the list drops the parsed GroupSysCollection, and the next read of that property
        /// rebuilds it from the new string.
        /// </summary>
        public string GroupSysList {
            get { return groupSysList; }
            set {
                groupSysList = value;
                // reset the collection
                groupSysCollection = null;
            }
        }
        public string GroupList {
            get { return groupList; }
            set {
                groupList = value;
                // reset the collection
                groupCollection = null;
            }
        }
        [IgnoreEquality()]
        public string PreviousGroupSysList {
            get { return previousGroupSysList; }
            set {
                previousGroupSysList = value;
                // reset the collection
                previousGroupSysCollection = null;
            }
        }
        public List<int> GroupSysCollection {
            get {
                // Splits GroupSysList on a pipe followed by a space and keeps only entries that
                // parse as Int32, so "3| 7| x" gives [3, 7] and a null list gives an empty list.
                // The same list instance is returned until GroupSysList is set again, so edits
                // made through it last until then.
                if(groupSysCollection == null) {
                    string[] idStrings = (GroupSysList ?? string.Empty).Split(new String[] { "| " }, StringSplitOptions.RemoveEmptyEntries);
                    groupSysCollection = new List<int>();
                    int sys;
                    foreach(string idString in idStrings) {
                        if(Int32.TryParse(idString, out sys)) groupSysCollection.Add(sys);
                    }
                }
                return groupSysCollection;
            }
        }
        /// <summary>
        /// Group system IDs of the previous groups.
        /// </summary>
		public List<int> PreviousGroupSysCollection {
            get {
                // Parsed exactly like GroupSysCollection, but from PreviousGroupSysList.
                if(previousGroupSysCollection == null) {
                    string[] idStrings = (PreviousGroupSysList ?? string.Empty).Split(new String[] { "| " }, StringSplitOptions.RemoveEmptyEntries);
                    previousGroupSysCollection = new List<int>();
                    int sys;
                    foreach(string idString in idStrings) {
                        if(Int32.TryParse(idString, out sys)) previousGroupSysCollection.Add(sys);
                    }
                }
                return previousGroupSysCollection;
            }
        }
        public List<string> GroupCollection {
            get {
                // Splits on comma-space with no trimming or numeric filtering, so "A, B" gives two
                // names while "A,B" stays one entry.
                if(groupCollection == null) {
                    groupCollection = new List<string>((GroupList ?? string.Empty).Split(new String[] { ", " }, StringSplitOptions.RemoveEmptyEntries));
                }
                return groupCollection;
            }
        }
        #endregion

        #region Color-Related Variables
        /// <summary>
        /// Cached color parsed from the color code; it is reset when the color code changes.
        /// </summary>
        private Nullable<Color> statusColor;
        #endregion

        static protected string ChatOnlineFlag = "*";
        public Color StatusColor {
            get {
				// Parsed once from ColorCode, with Color.White passed as the second argument, then
				// reused until ColorCode is set again.
				if(!statusColor.HasValue) {
                    statusColor = ExtendedGraphics.ParseColor(ColorCode, Color.White);
				}
				return statusColor.Value;
            }
        }
        #region Formatting
		/// <summary>
		/// These words are what FormatDate returns for the matching cases. They are static and not
		/// readonly, so a derived class can replace them for every caller.
		/// </summary>
		protected static string Today = "Today";
		protected static string Tomorrow = "Tomorrow";
		protected static string Yesterday = "Yesterday";
		protected static string Unspecified = "Unspecified";

        /// <summary>
        /// LastNameFirstName needs both parts non-blank to produce "Last, First". Otherwise it
        /// returns a non-blank first name unchanged, else the last name, else an empty string.
        /// FirstNameLastName formats both parts and trims, so a null first name with last name "B"
        /// gives "B". Any other mode throws NotSupportedException.
        /// </summary>
        public static String FormatFullName(string firstName, string lastName, UserNameSortOrderModes mode) {
            switch(mode) {
                case UserNameSortOrderModes.LastNameFirstName:
                    if(!String.IsNullOrWhiteSpace(firstName) && !String.IsNullOrWhiteSpace(lastName)) return string.Format("{0}, {1}", lastName, firstName).Trim();
                    else if(!String.IsNullOrWhiteSpace(firstName)) return firstName;
                    else return lastName ?? string.Empty;
                case UserNameSortOrderModes.FirstNameLastName:
                    return string.Format("{0} {1}", firstName, lastName).Trim();
                default:
                    throw new NotSupportedException(string.Format("Not supported sort order mode {0}.", mode));
            }
        }
        public string FormatFullName(UserNameSortOrderModes mode) {
            return FormatFullName(FirstName, LastName, mode);
        }
        [IgnoreEquality()]
        public Nullable<bool> SyncRequired { get; set; }

        /// <summary>
        /// Checks run in order. Missing or MinValue gives "Unspecified", and yesterday, today and
        /// tomorrow give those words. Dates two to six days ahead give the weekday name, e.g. three
        /// days after a Tuesday gives "Friday". Other dates in year 1901 or earlier give an empty
        /// string. Anything else uses dateEBFormat, which is Global.DateEBFormat when null.
        /// </summary>
        public static string FormatDate(Nullable<DateTime> d, string dateEBFormat = null) {
            if(dateEBFormat == null) {
                dateEBFormat = Global.DateEBFormat;
            }
            if(!d.HasValue || d.Value == DateTime.MinValue) {
                return Unspecified;
            }
            else if(d.Value.Date.CompareTo(DateTime.Now.Date.AddDays(-1)) == 0) {
                return Yesterday;
            }
            else if(d.Value.Date.CompareTo(DateTime.Now.Date) == 0) {
                return Today;
            }
            else if(d.Value.Date.CompareTo(DateTime.Now.Date.AddDays(1)) == 0) {
                return Tomorrow;
            }
            else if(d.Value.Date > DateTime.Today && d.Value.Date.CompareTo(DateTime.Now.Date.AddDays(7)) < 0) {
                return d.Value.Date.DayOfWeek.ToString();
            }
            else if(d.Value.Year <= 1901) {
                return string.Empty;
            }
            else {
                return d.Value.ToString(dateEBFormat);
            }
        }
        /// <summary>
        /// A missing or MinValue time gives an empty string rather than "Unspecified", so combined
        /// date-and-time text then carries only the date part.
        /// </summary>
        public static string FormatTime(Nullable<DateTime> t, string timeEBFormat = null) {
            if(timeEBFormat == null) {
                timeEBFormat = Global.TimeEBFormat;
            }
            if(!t.HasValue || t.Value == DateTime.MinValue) {
                return string.Empty;
            }
            else {
                return t.Value.ToString(timeEBFormat);
            }
        }

        public BDUsersStatuses() : base() {
        }
        #endregion

		/// <summary>
		/// Unlike FormatFullName, this tests only for null or empty, so a name made of spaces
		/// counts as present. Returns "First Last", or whichever single part is set, or an empty
		/// string.
		/// </summary>
		public string GetFullName() {
			if ( FirstName == null || FirstName.Length == 0 ) {
				if ( LastName == null || LastName.Length == 0 ) {
					return string.Empty;
				}
				return LastName;
			}
			if ( LastName == null || LastName.Length == 0 ) {
				if ( FirstName == null || FirstName.Length == 0 ) {
					return string.Empty;
				}
				return FirstName;
			}
			return string.Format( "{0} {1}", FirstName, LastName );
		}
		/// <summary>
		/// Same checks as GetFullName but joins as "Last, First". ToString and IBasicData.Name both
		/// use this form.
		/// </summary>
		public string GetLastNameFirstName() {
			if ( FirstName == null || FirstName.Length == 0 ) {
				if ( LastName == null || LastName.Length == 0 ) {
					return string.Empty;
				}
				return LastName;
			}
			if ( LastName == null || LastName.Length == 0 ) {
				if ( FirstName == null || FirstName.Length == 0 ) {
					return string.Empty;
				}
				return FirstName;
			}
			return string.Format( "{0}, {1}", LastName, FirstName );
		}
        #region State Variables
        public int ContactSys { get; set; }
        public int StatusSys { get; set; }
        public int StatusTypeSys { get; set; }
        public int OrganizationSys { get; set; }
        public int LocationSys { get; set; }
        public int OrganizationLocationSys { get; set; }
        public int AccountSys { get; set; }
        public int UserSys { get; set; }
        public int ShowHomeInfo { get; set; }
		public Nullable<int> RollCallStatus { get; set; }
        /// <summary>
        /// 0 for unspecified, 1 for present, 2 for not present.
        /// </summary>
        public Nullable<bool> RollCallValue {
            // Only a stored 1 reads as true, and any other number, including 2, reads as false.
            // Writing true stores 1, false stores 0, and null clears the status.
            get {
				if ( !RollCallStatus.HasValue ) {
                    return null;
                }
                // NOTE that 0 (unspecified) is returned as "false"!
                return RollCallStatus.Value == 1 ? true : false;
            }
            set {
                if ( value.HasValue ) {
                    RollCallStatus = value.Value == true ? 1 : 0;
                }
                else {
                    RollCallStatus = null;
                }
            }
        }
        [IgnoreEquality()]
        public string RollCallTimestampText {
            get {
                // Null when no timestamp is set or its year is 1901 or earlier. Otherwise it is
                // the FormatDate text and the FormatTime text joined by a space, e.g. "Today"
                // followed by the time in Global.TimeEBFormat.
                if ( !RollCallTimestamp.HasValue || RollCallTimestamp.Value.Year <= 1901 ) {
                    return null;
                }
                return string.Format("{0} {1}", FormatDate(RollCallTimestamp), FormatTime(RollCallTimestamp));
            }
        }
        public bool ColumnLocked { get; set; }
        /// <summary>
        /// Null when group has not been changed.
        /// </summary>
        [IgnoreEquality()]
        public Nullable<DateTime> GroupChangedTimestamp { get; set; }
        [IgnoreEquality()]
        public bool GroupChanged { get; set; }
        /// <summary>
        /// Text that corresponds to the roll call status - unspecified, present, not present.
        /// </summary>
        [IgnoreEquality()]
        public string RollCallStatusText {
            get {
                // Follows RollCallValue, so stored values 0 and 2 both show "NOT PRESENT", and
                // only a null status shows "UNSPECIFIED".
                if(!RollCallValue.HasValue) return "UNSPECIFIED";
                else if(RollCallValue.Value) return "PRESENT";
                else return "NOT PRESENT";
            }
        }
        public int UserTypeSys { get; set; }
		public string FirstName { get; set; }
        public string LastName { get; set; }
        [IgnoreEquality()]
        public string FirstNameLastName {
            get {
                return FormatFullName(UserNameSortOrderModes.FirstNameLastName);
            }
        }
        [IgnoreEquality()]
        public string LastNameFirstName {
            get {
                return FormatFullName(UserNameSortOrderModes.LastNameFirstName);
            }
        }
        /// <summary>
        /// Plain casts both ways, so UserTypeSys values without an enum member pass through
        /// unchanged.
        /// </summary>
        public UserTypes UserType {
            get { return (UserTypes)UserTypeSys; }
            set { UserTypeSys = (int)value; }
        }
        /// <summary>
        /// extension
        /// </summary>
		public string Ext { get; set; }
		public string OriginalComment { get; set; }
		public string StaticComment { get; set; }
        /// <summary>
        /// name of current user status
        /// </summary>
		public string Status { get; set; }
        public string EmailAddress { get; set; }
		public string TimeReturning { get; set; }
        public string Comment { get; set; }
        public string LocationName { get; set; }
        public string OrganizationLocationName { get; set; }
        public string UserName { get; set; }
        [IgnoreEquality()]
		public string DateReturningText {
			get {
				return FormatReturningDateTime();
			}
		}
        [IgnoreEquality()]
        public bool IsInStatus {
            get {
                // True only for status type 1 with ColumnLocked set, and in that case
                // FormatReturningDateTime returns empty text.
                return StatusTypeSys == 1 && ColumnLocked;
            }
        }
        #endregion

        /// <summary>
        /// A null format picks the Global default inside FormatDate or FormatTime, while an empty
        /// string leaves that part out. The separator is added only when neither format is empty.
        /// With default arguments and no DateReturning, the text is "Unspecified", a separator and
        /// an empty time, which Trim reduces to "Unspecified".
        /// </summary>
        protected string FormatReturningDateTime(string dateFormat = null, string timeFormat = null, string separator = " ") {
            if(IsInStatus) {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            try {
                if(dateFormat != string.Empty) {
                    sb.Append(FormatDate(DateReturning, dateFormat));
                }
                if(dateFormat != string.Empty && timeFormat != string.Empty) {
                    sb.Append(separator);
                }
                if(timeFormat != string.Empty) {
                    sb.Append(FormatTime(DateReturning, timeFormat));
                }
                return sb.ToString().Trim();
            }
            finally {
                sb = null;
            }
        }
        #region State Variables
        public string Cell { get; set; }
        public string Pager { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string ContactPictureLocation { get; set; }
        #region Galrivia-Specific
        public string Position { get; set; }
        public string HomeAddress { get; set; }
        public string HomeCity { get; set; }
        public string HomeState { get; set; }
        public string HomeZip { get; set; }
        public string HomeFax { get; set; }
        public string HomeEmail { get; set; }
        public string HomePhone { get; set; }
        #endregion
        #endregion
        public string UserID { get; set; }
        public string UserPIN { get; set; }
        #region Date and time
        public Nullable<DateTime> DateReturning { get; set; }
        /// <summary>
        /// when the contact status was last updated
        /// </summary>
        public Nullable<DateTime> DateUpdated { get; set; }
        public Nullable<DateTime> RollCallTimestamp { get; set; }
        #endregion
        public override string ToString() {
			return GetLastNameFirstName();
		}

        #region IComparable Members

        public int CompareTo(object obj) {
            return Compare(this, obj);
        }

        public int CompareTo(BDUsersStatuses other) {
            return Compare(this, other);
        }

        #endregion
        #region IComparer Members

        /// <summary>
        /// Null and DBNull sort first and equal each other, and two records otherwise order by
        /// ContactSys. A non-BDUsersStatuses argument throws InvalidCastException from the cast.
        /// </summary>
        public int Compare(object x, object y) {
            if(x == null || x is DBNull) {
                if(y == null || y is DBNull) {
                    return 0;
                }
                return -1;
            }
            if(y == null || y is DBNull) {
                return 1;
            }
            return ((BDUsersStatuses)x).ContactSys.CompareTo(((BDUsersStatuses)y).ContactSys);
        }

        #endregion
        #region IComparer<BDUsersStatuses> Members

        public int Compare(BDUsersStatuses x, BDUsersStatuses y) {
            return Compare((object)x, (object)y);
        }

        #endregion

        /// <summary>
        /// This type does not offer row loading or CurrentValue, so callers get
        /// NotSupportedException. Sys maps to ContactSys.
        /// </summary>
        void IBasicData.Initialize(DataRow row) {
            throw new NotSupportedException();
        }
        int IBasicData.Sys {
            get { return ContactSys; }
        }
        string IBasicData.Name {
            get {
                return GetLastNameFirstName();
            }
        }
        bool IBasicData.CurrentValue {
            get { throw new NotSupportedException(); }
        }
        private static ObjectComparer<BDUsersStatuses> objectComparer = new ObjectComparer<BDUsersStatuses>();
        #region IEqualityComparer Members

        /// <summary>
        /// Equality goes through the shared ObjectComparer rather than by reference. GetHashCode
        /// hashes by UserSys, one of the compared fields, so it always agrees with that equality.
        /// </summary>
        public new bool Equals(object x, object y) {
            return objectComparer.AreIdentical(x, y);
        }
        /// <summary>
        /// Null gives 0, and a non-status object falls back to its own GetHashCode.
        /// </summary>
        public int GetHashCode(object obj) {
            BDUsersStatuses status = obj as BDUsersStatuses;
            return (obj == null ? 0 : status != null ? status.UserSys.GetHashCode() : obj.GetHashCode());
        }
        #endregion
    }
}
