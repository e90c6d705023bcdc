/*
 * Links a roll-call header to one filter entity. The filter type is stored as a raw integer and
 * exposed through a checked enum property. Instances sort and compare by RollCallFilterSys alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace JalvoBex.BasicData {
    public class BDRollCallFilters : IComparable, IComparable<BDRollCallFilters>, IComparer, IComparer<BDRollCallFilters>, IBasicData {
        #region Public Properties / IBasicData Properties
        public Guid RollCallFilterSys { get; set; }
        public Guid RollCallHeaderSys { get; set; }
        public int RollCallFilterTypeSys { get; set; }
        public int EntitySys { get; set; }
        #endregion

        #region Useful Properties
        public GlobalLibrary.RollCallFilterTypes RollCallFilterType {
            // Enum.IsDefined guards the cast. A stored number that matches no RollCallFilterTypes
            // member reads as Unknown instead of becoming an undefined enum value.
            get {
                if (Enum.IsDefined(typeof(GlobalLibrary.RollCallFilterTypes), this.RollCallFilterTypeSys))
                    return (GlobalLibrary.RollCallFilterTypes)this.RollCallFilterTypeSys;
                else
                    return GlobalLibrary.RollCallFilterTypes.Unknown;
            }
            // Writes the member's underlying integer straight back. A defined value set here
            // therefore reads back unchanged.
            set {
                this.RollCallFilterTypeSys = (int)value;
            }
        }
        #endregion

        #region Sorting
        public int CompareTo(object obj) {
            // Compares with this on the left, matching Compare(this, obj).
            return this.Compare(this, obj);
        }

        public int CompareTo(BDRollCallFilters other) {
            return this.Compare(this, other);
        }

        /// <summary>
        /// Null and DBNull sort first and equal each other. Two filters order by their Guid keys,
        /// and a non-null argument of another type throws at the cast.
        /// </summary>
        public int Compare(object x, object y) {
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDRollCallFilters)x).RollCallFilterSys.CompareTo(((BDRollCallFilters)y).RollCallFilterSys);
        }

        public int Compare(BDRollCallFilters x, BDRollCallFilters y) {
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
            get { throw new NotImplementedException(); }
        }
        #endregion
    }
}
