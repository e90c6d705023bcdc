/*
 * Links a saved roll-call view to one filter entity. It has the same shape as the header-level
 * filter record but is keyed to RollCallViewSys. The filter type is stored as an integer and read
 * through a checked enum property. Instances order by RollCallViewFilterSys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace JalvoBex.BasicData {
    public class BDRollCallViewFilters : IComparable, IComparable<BDRollCallViewFilters>, IComparer, IComparer<BDRollCallViewFilters>, IBasicData {
        #region Public Properties / IBasicData Properties
        public Guid RollCallViewFilterSys { get; set; }
        public Guid RollCallViewSys { get; set; }
        public int RollCallFilterTypeSys { get; set; }
        public int EntitySys { get; set; }
        #endregion

        #region Useful Properties
        public GlobalLibrary.RollCallFilterTypes RollCallFilterType {
            get {
                // Only integers that name a RollCallFilterTypes member are cast. Any other stored
                // number reads as Unknown.
                if (Enum.IsDefined(typeof(GlobalLibrary.RollCallFilterTypes), this.RollCallFilterTypeSys))
                    return (GlobalLibrary.RollCallFilterTypes)this.RollCallFilterTypeSys;
                else
                    return GlobalLibrary.RollCallFilterTypes.Unknown;
            }
            set {
                // Stores the member's underlying integer, so a defined value reads back unchanged
                // through the getter.
                this.RollCallFilterTypeSys = (int)value;
            }
        }
        #endregion
        #region Sorting
        public int CompareTo(object obj) {
            // Compares with this on the left, matching Compare(this, obj).
            return this.Compare(this, obj);
        }

        public int CompareTo(BDRollCallViewFilters other) {
            return this.Compare(this, other);
        }

        public int Compare(object x, object y) {
            // Null and DBNull are equal and lower than any filter. Non-null arguments must be this
            // type, or the cast throws InvalidCastException.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDRollCallViewFilters)x).RollCallViewFilterSys.CompareTo(((BDRollCallViewFilters)y).RollCallViewFilterSys);
        }

        public int Compare(BDRollCallViewFilters x, BDRollCallViewFilters y) {
            // Casting to object sends typed calls through the untyped null checks.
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
