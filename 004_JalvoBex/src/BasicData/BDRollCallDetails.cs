/*
 * Holds one roll-call entry: a contact's present, absent or unmarked state under a header, with a
 * display order and timestamps. Every compare method orders entries by RollCallDetailSys alone.
 * Equals goes through one static ObjectComparer set up with non-public instance binding flags.
 * SyncRequired, UserStatus and RollCallStatusText carry IgnoreEquality. GetHashCode keys on the
 * same Guid that the sort uses.
 */
using HelperLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using HelperLibrary.Attributes;

namespace JalvoBex.BasicData {
    public class BDRollCallDetails : IComparable, IComparable<BDRollCallDetails>, IComparer, IComparer<BDRollCallDetails>, IBasicData, IBDSyncItem, IEqualityComparer {
        #region Private Fields
        /// <summary>
        /// Built once for the type and shared by every instance's Equals call.
        /// </summary>
        private static ObjectComparer<BDRollCallDetails> objectComparer = new ObjectComparer<BDRollCallDetails>(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        #endregion

        #region Private Properties

        #endregion

        #region Public Properties / IBasicData Properties
        public Guid RollCallDetailSys { get; set; }
        public Guid RollCallHeaderSys { get; set; }
        public int ContactSys { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Has three states, with null standing for no mark recorded.
        /// </summary>
        public bool? RollCallValue { get; set; }
        public bool CurrentValue { get; set; }
        public DateTime? Timestamp { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateUpdated { get; set; }
        #endregion

        #region IBDSyncItem Properties
        /// <summary>
        /// Columns not being compared
        /// </summary>
        [IgnoreEquality]
        public bool? SyncRequired { get; set; }
        #endregion

        #region Useful Properties
        [IgnoreEquality]
        public BDUsersStatuses UserStatus { get; set; }

        [IgnoreEquality]
        public string RollCallStatusText {
            get {
                // Null gives UNSPECIFIED. Otherwise true gives PRESENT and false gives NOT
                // PRESENT.
                return (!RollCallValue.HasValue ? "UNSPECIFIED" : (RollCallValue.Value ? "PRESENT" : "NOT PRESENT"));
            }
        }
        #endregion
        #region Construction
        public BDRollCallDetails() {
        }

        #endregion

        #region Sorting
        /// <summary>
        /// Both CompareTo overloads put this on the left, so a.CompareTo(b) returns the same as
        /// Compare(a, b).
        /// </summary>
        public int CompareTo(object obj) {
            return this.Compare(this, obj);
        }

        public int CompareTo(BDRollCallDetails other) {
            return this.Compare(this, other);
        }

        public int Compare(object x, object y) {
            // Null and DBNull rank below any entry and equal each other, and two entries order by
            // their Guid. A non-null argument of another type throws InvalidCastException at the
            // cast.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDRollCallDetails)x).RollCallDetailSys.CompareTo(((BDRollCallDetails)y).RollCallDetailSys);
        }

        /// <summary>
        /// Casting to object sends typed calls through the same null and DBNull handling as untyped
        /// ones.
        /// </summary>
        public int Compare(BDRollCallDetails x, BDRollCallDetails y) {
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

        /// <summary>
        /// Forwards to the public settable property, so the interface and the class read the same
        /// value.
        /// </summary>
        bool IBasicData.CurrentValue {
            get { return this.CurrentValue; }
        }
        #endregion

        #region Equality / GetHashCode
        public bool Equals(object x, object y) {
            return BDRollCallDetails.objectComparer.AreIdentical(x, y);
        }

        /// <summary>
        /// Hashes by RollCallDetailSys, one of the fields Equals compares, so two entries
        /// Equals calls identical land in the same hash bucket.
        /// </summary>
        public int GetHashCode(object obj) {
            BDRollCallDetails details = obj as BDRollCallDetails;
            if (details != null)
                return details.RollCallDetailSys.GetHashCode();
            // Objects of other types fall back to their own hash, and null hashes to 0.
            return obj == null ? 0 : obj.GetHashCode();
        }
        #endregion

        #region Overrides
        public override string ToString() {
            // Builds diagnostic text. A null RollCallValue or SyncRequired prints as an empty
            // field.
            return string.Format("ContactSys: {0}, RollCallValue: {1}, SyncRequired: {2}", ContactSys, RollCallValue, SyncRequired);
        }
        #endregion
    }
}
