/*
 * Describes one roll call for an organization: its number, who created and updated it, which kinds
 * of people it shows, its time window, completion and sync details, and an optional view and group
 * change. The name sort order is kept as a string column. It is converted to and from
 * UserNameSortOrderModes through the Global parse and format helpers. Compare methods order by
 * RollCallHeaderSys, while Equals uses a shared ObjectComparer set up with non-public instance
 * binding flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GlobalLibrary;
using HelperLibrary;
using HelperLibrary.Attributes;

namespace JalvoBex.BasicData {
    public class BDRollCallHeaders : IComparable, IComparable<BDRollCallHeaders>, IComparer, IComparer<BDRollCallHeaders>, IBasicData, IBDSyncItem, IEqualityComparer {
        #region Private Fields
        private static ObjectComparer<BDRollCallHeaders> objectComparer = new ObjectComparer<BDRollCallHeaders>(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        #endregion

        #region Private Properties

        #endregion

        #region Public Properties / IBasicData Properties
        public Guid RollCallHeaderSys { get; set; }
        public int OrganizationSys { get; set; }
        public int RollCallNumber { get; set; }
        public int CreatedByUserSys { get; set; }
        public int UpdatedByUserSys { get; set; }
        public bool DisplayUsers { get; set; }
        public bool DisplayGuests { get; set; }
        public bool Completed { get; set; }
        public bool CurrentValue { get; set; }
        /// <summary>
        /// Raw text form of the name sort order. SortOrderMode reads and writes it.
        /// </summary>
        public string SortOrder { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateUpdated { get; set; }
        public DateTime? SyncedDate { get; set; }
        public string DeviceName { get; set; }
        public Guid? RollCallViewSys { get; set; }
        public int? ChangeToGroupSys { get; set; }
        #endregion

        #region IBDSyncItem Properties
        /// <summary>
        /// Carries the same IgnoreEquality marker as SyncRequired.
        /// </summary>
        [IgnoreEquality]
        public bool? FilterSettingsChanged { get; set; }

        /// <summary>
        /// Columns not being compared
        /// </summary>
        [IgnoreEquality]
        public bool? SyncRequired { get; set; }
        #endregion

        #region Useful Properties
        [IgnoreEquality]
        public UserNameSortOrderModes SortOrderMode {
            // The getter passes FirstNameLastName as the parser's fallback mode. The setter
            // rewrites SortOrder through the matching formatter, so the string column and the mode
            // move together.
            get { return Global.ParseUserNameSortOrderColumns(this.SortOrder, UserNameSortOrderModes.FirstNameLastName); }
            set { this.SortOrder = Global.FormatUserNameSortOrderColumns(value); }
        }
        #endregion
        #region Construction
        public BDRollCallHeaders() {
        }

        #endregion

        #region Sorting
        public int CompareTo(object obj) {
            // Compares with this on the left, so the result matches Compare(this, obj).
            return this.Compare(this, obj);
        }

        public int CompareTo(BDRollCallHeaders other) {
            return this.Compare(this, other);
        }

        public int Compare(object x, object y) {
            // Null or DBNull arguments rank lowest and equal each other. Two headers order by
            // their Guid RollCallHeaderSys.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDRollCallHeaders)x).RollCallHeaderSys.CompareTo(((BDRollCallHeaders)y).RollCallHeaderSys);
        }

        public int Compare(BDRollCallHeaders x, BDRollCallHeaders y) {
            // The object cast routes typed calls through the same null and DBNull checks.
            return this.Compare((object)x, (object)y);
        }
        #endregion

        #region IBasicData Interface

        void IBasicData.Initialize(System.Data.DataRow row) {
            throw new NotImplementedException();
        }

        int IBasicData.Sys {
            get { throw new NotImplementedException(); }
        }

        string IBasicData.Name {
            get { throw new NotImplementedException(); }
        }

        bool IBasicData.CurrentValue {
            // Forwards to the public settable CurrentValue, so both views agree.
            get { return this.CurrentValue; }
        }
        #endregion

        #region Equality / GetHashCode
        public bool Equals(object x, object y) {
            // Goes through the static comparer shared by all headers.
            return BDRollCallHeaders.objectComparer.AreIdentical(x, y);
        }

        public int GetHashCode(object obj) {
            return obj == null ? 0 : obj.GetHashCode();
        }
        #endregion

        #region Overrides
        public override string ToString() {
            // Builds a diagnostic summary of the number, completion and sync flag. A null
            // SyncRequired prints as empty.
            return string.Format("RollCallNum: {0}, Completed: {1}, SyncRequired: {2}", RollCallNumber, Completed, SyncRequired);
        }

        #endregion
    }
}
