/*
 * Defines the common shape of basic data items (a numeric key, a display name, a current flag and
 * row-based loading) and two comparers that sort such items by name or by key. Both comparers put
 * null and DBNull first and treat any two of them as equal. They cast everything else to
 * IBasicData.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace JalvoBex.BasicData {
    public interface IBasicData
    {
        void Initialize(DataRow row);
        int Sys { get; }
        string Name { get; }
        bool CurrentValue { get; }
    }
    public class CompareByName : IComparer<IBasicData>, System.Collections.IComparer
    {
        #region IComparer Members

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
            // A null Name compares as an empty string, and string.CompareTo follows the current
            // culture.
            return (((IBasicData)x).Name ?? string.Empty).CompareTo(((IBasicData)y).Name ?? string.Empty);
        }

        #endregion
        #region IComparer<IBasicData> Members

        public int Compare(IBasicData x, IBasicData y) {
            return Compare((object)x, (object)y);
        }

        #endregion
    }
    public class CompareBySys : IComparer<IBasicData>, System.Collections.IComparer
    {
        #region IComparer Members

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
            // Orders by Sys ascending, so 4 comes before 10 whatever the names are.
            return ((IBasicData)x).Sys.CompareTo(((IBasicData)y).Sys);
        }

        #endregion
        #region IComparer<IBasicData> Members

        public int Compare(IBasicData x, IBasicData y) {
            return Compare((object)x, (object)y);
        }

        #endregion
    }
}
