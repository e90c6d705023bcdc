/*
 * Stores a named roll-call layout for an organization: font size and color, column limit, group
 * filter, user-type legend and name sort order. Two stored values are exposed as typed modes. The
 * boolean SortOrder maps to UserNameSortOrderModes, and the nullable integer UserTypeBitLegend
 * maps to UserTypeBitLegendModes. New instances start as current. Instances order by
 * RollCallViewSys, and Equals goes through a shared ObjectComparer set up with non-public instance
 * binding flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GlobalLibrary;
using HelperLibrary;
using HelperLibrary.Attributes;

namespace JalvoBex.BasicData {
    public class BDRollCallViews : IComparable, IComparable<BDRollCallViews>, IComparer, IComparer<BDRollCallViews>, IBasicData, IBDSyncItem, IEqualityComparer {
        #region Private Fields
        private static ObjectComparer<BDRollCallViews> objectComparer = new ObjectComparer<BDRollCallViews>(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        #endregion

        #region Private Properties

        #endregion

        #region Public Properties / IBasicData Properties
        public Guid RollCallViewSys { get; set; }
        public int OrganizationSys { get; set; }
        public int? FontSize { get; set; }
        public int? FilterGroupSys { get; set; }
        public int MaxNumOfColumns { get; set; }
        public int CreatedByUserSys { get; set; }
        public int UpdatedByUserSys { get; set; }
        public int? UserTypeBitLegend { get; set; }
        public string RollCallViewName { get; set; }
        public string FontColor { get; set; }
        public bool AllowChangeGroupSys { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateUpdated { get; set; }
        public DateTime? SyncedDate { get; set; }
        public bool CurrentValue { get; set; }
        /// <summary>
        /// Boolean form of the name sort order, where true means last name first. SortOrderMode
        /// reads and writes it.
        /// </summary>
        public bool SortOrder { get; set; }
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
        public UserNameSortOrderModes SortOrderMode {
            // True reads as LastNameFirstName and false as FirstNameLastName. The setter stores
            // true only for LastNameFirstName, so every other mode becomes false.
            get { return this.SortOrder ? UserNameSortOrderModes.LastNameFirstName : UserNameSortOrderModes.FirstNameLastName; }
            set { this.SortOrder = value == UserNameSortOrderModes.LastNameFirstName; }
        }

        public UserTypeBitLegendModes UserTypeBitLegendMode {
            // A missing or negative legend reads as mode 0. Any non-negative number is cast as it
            // is, so null gives 0 and 3 gives (UserTypeBitLegendModes)3 whether or not a member
            // has that value.
            get { return !this.UserTypeBitLegend.HasValue || this.UserTypeBitLegend.Value < 0 ? 0 : (UserTypeBitLegendModes)this.UserTypeBitLegend.Value; }
            set { this.UserTypeBitLegend = (int)value; }
        }
        #endregion
        #region Construction
        public BDRollCallViews() {
            // Defaults to true, unlike the other bool properties, which start false.
            CurrentValue = true;
        }

        #endregion

        #region Sorting
        public int CompareTo(object obj) {
            // Compares with this on the left, matching Compare(this, obj).
            return this.Compare(this, obj);
        }

        public int CompareTo(BDRollCallViews other) {
            return this.Compare(this, other);
        }

        public int Compare(object x, object y) {
            // Null and DBNull sort before any view and equal each other. Two views order by their
            // Guid ids.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDRollCallViews)x).RollCallViewSys.CompareTo(((BDRollCallViews)y).RollCallViewSys);
        }

        public int Compare(BDRollCallViews x, BDRollCallViews y) {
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
            // Exposes the view name as the IBasicData name.
            get { return this.RollCallViewName; }
        }

        bool IBasicData.CurrentValue {
            get { throw new NotImplementedException(); }
        }
        #endregion

        #region Equality / GetHashCode
        public bool Equals(object x, object y) {
            // Goes through the static comparer shared by all views.
            return BDRollCallViews.objectComparer.AreIdentical(x, y);
        }

        public int GetHashCode(object obj) {
            return obj == null ? 0 : obj.GetHashCode();
        }
        #endregion

        #region Overrides
        public override string ToString() {
            // An unnamed view formats as an empty string.
            return string.Format("{0}", this.RollCallViewName ?? "");
        }
        #endregion
    }
}
