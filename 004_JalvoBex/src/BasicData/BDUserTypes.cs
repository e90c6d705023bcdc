/*
 * Holds one user type row (its numeric key, bit legend and name) and lets it be sorted, hashed and
 * shown through the shared IBasicData contract. All ordering paths, both CompareTo overloads and
 * both comparer interfaces, end in Compare(object, object), which orders by UserTypeSys. Equality
 * goes through a static ObjectComparer shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Data;
using HelperLibrary;
using GlobalLibrary;

namespace JalvoBex.BasicData
{
    public class BDUserTypes : IComparable, IComparable<BDUserTypes>, IComparer, IComparer<BDUserTypes>, IBasicData, IEqualityComparer
    {
        #region Constructor
		private static ObjectComparer<BDUserTypes> objectComparer = new ObjectComparer<BDUserTypes>();
        public BDUserTypes() {
		}
        #endregion

        public int UserTypeSys { get; set; }
        public int BitLegend { get; set; }
        public string UserTypeName { get; set; }
		/// <summary>
		/// Casts the raw BitLegend integer straight to the enum, so a number with no matching enum
		/// member comes back as that number.
		/// </summary>
		public UserTypeBitLegendModes UserTypeBitLegendMode {
			get {
				return (UserTypeBitLegendModes)BitLegend;
			}
		}
        #region IComparable Members

        public int CompareTo(object obj) {
			return Compare(this, obj);
		}

        public int CompareTo(BDUserTypes other) {
			return Compare(this, other);
		}

        #endregion
        #region IComparer Members

        /// <summary>
        /// Null and DBNull sort before any instance and equal each other. Otherwise both arguments
        /// are cast to BDUserTypes, so any other type throws InvalidCastException.
        /// </summary>
        public int Compare( object x, object y ) {
			if ( x == null || x is DBNull ) {
				if ( y == null || y is DBNull ) {
					return 0;
				}
				return - 1;
			}
			if ( y == null || y is DBNull ) {
				return 1;
			}
			return ((BDUserTypes)x).UserTypeSys.CompareTo(((BDUserTypes)y).UserTypeSys);
		}

        #endregion
        #region IComparer<BDUsersTypes> Members

        public int Compare( BDUserTypes x, BDUserTypes y ) {
            return Compare((object)x, (object)y);
        }

        #endregion

        /// <summary>
        /// This type does not offer row-based loading or CurrentValue, so IBasicData callers that
        /// reach them get NotSupportedException.
        /// </summary>
        void IBasicData.Initialize(DataRow row) {
            throw new NotSupportedException();
        }
        int IBasicData.Sys {
            get { return UserTypeSys; }
        }
        string IBasicData.Name {
            get { return UserTypeName; }
        }
        bool IBasicData.CurrentValue {
            get { throw new NotSupportedException(); }
        }
        #region IEqualityComparer Members

		public new bool Equals(object x, object y) {
			return objectComparer.AreIdentical(x, y);
		}
        public int GetHashCode(object obj) {
			return (obj == null ? 0 : obj.GetHashCode());
		}
        #endregion
        public override string ToString() {
			return UserTypeName ?? "";
		}
	}
}
