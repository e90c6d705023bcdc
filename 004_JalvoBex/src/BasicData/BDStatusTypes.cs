/*
 * Describes a status type that belongs to an organization, with an optional sequence, a current
 * flag and a name. Sorting goes by StatusTypeSys alone. Equals uses a shared ObjectComparer set up
 * for non-public instance members, and here those are the five private fields. GetHashCode mixes
 * the type and organization ids.
 */
using System.Collections.Generic;
using System.Data;
using HelperLibrary;
using System.Collections;
using System;

namespace JalvoBex.BasicData {
    public class BDStatusTypes : IComparable, IComparable<BDStatusTypes>, IComparer, IComparer<BDStatusTypes>, IBasicData, IEqualityComparer {
        #region Private Fields
        /// <summary>
        /// Built once for the type and shared by every Equals call. Being static, it is not one of
        /// the instance fields it is set up for.
        /// </summary>
        private static ObjectComparer<BDStatusTypes> objectComparer = new ObjectComparer<BDStatusTypes>(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        private int statusTypeSys;
        private int organizationSys;
        /// <summary>
        /// Nullable, so a type with no sequence set is kept apart from sequence 0.
        /// </summary>
        private int? sequence;
        private bool currentValue;
        private string statusTypeName;
        #endregion

        #region Public Properties / IBasicData Properties
        public int StatusTypeSys {
            get { return statusTypeSys; }
            set { statusTypeSys = value; }
        }

        public int OrganizationSys {
            get { return organizationSys; }
            set { organizationSys = value; }
        }

        public int? Sequence {
            get { return sequence; }
            set { sequence = value; }
        }

        public bool CurrentValue {
            get { return currentValue; }
            set { currentValue = value; }
        }

        public string StatusTypeName {
            get { return statusTypeName; }
            set { statusTypeName = value; }
        }
        #endregion
        #region Sorting
        public int CompareTo(object obj) {
            // Compares with this on the left, matching Compare(this, obj).
            return this.Compare(this, obj);
        }

        public int CompareTo(BDStatusTypes other) {
            return this.Compare(this, other);
        }

        public int Compare(object x, object y) {
            // Null and DBNull sort first and equal each other. Two types order by StatusTypeSys,
            // regardless of Sequence or organization.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDStatusTypes)x).StatusTypeSys.CompareTo(((BDStatusTypes)y).StatusTypeSys);
        }

        public int Compare(BDStatusTypes x, BDStatusTypes y) {
            return this.Compare((object)x, (object)y);
        }
        #endregion

        #region IBasicData Interface

        void IBasicData.Initialize(System.Data.DataRow row) {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Public Sys and Name read the id and name, so callers holding the class type need no cast
        /// to IBasicData.
        /// </summary>
        public int Sys {
            get { return this.StatusTypeSys; }
        }

        public string Name {
            get { return this.StatusTypeName; }
        }
        #endregion

        #region Equality / GetHashCode
        public bool Equals(object x, object y) {
            // Goes through the static comparer shared by all status types.
            return BDStatusTypes.objectComparer.AreIdentical(x, y);
        }

        public int GetHashCode(object obj) {
            // Uses fields that Equals compares, so equal items share a hash.
            BDStatusTypes item = obj as BDStatusTypes;
            if (item != null)
                return unchecked(item.statusTypeSys ^ (item.organizationSys * 397));
            return obj == null ? 0 : obj.GetHashCode();
        }
        #endregion

        #region Overrides
        public override string ToString() {
            // Gives an empty string when no name is set.
            return this.StatusTypeName ?? string.Empty;
        }
        #endregion
    }
}
