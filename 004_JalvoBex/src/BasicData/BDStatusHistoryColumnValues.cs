/*
 * Holds the text that one custom column had for one status-history entry, linking a
 * StatusHistorySys to a CustomColumnSys. The row's own id orders instances and serves as the
 * IBasicData Sys. ToString returns the stored text.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace JalvoBex.BasicData {
    public class BDStatusHistoryColumnValues : IComparable, IComparable<BDStatusHistoryColumnValues>, IComparer, IComparer<BDStatusHistoryColumnValues>, IBasicData {
        #region Private Fields
        /// <summary>
        /// Plain backing fields, where each id is 0 until assigned.
        /// </summary>
        private int statusHistoryColumnValueSys;
        private int statusHistorySys;
        private int customColumnSys;
        private string columnValue;
        #endregion
        #region Public Properties / IBasicData Properties
        public int StatusHistoryColumnValueSys {
            get { return statusHistoryColumnValueSys; }
            set { statusHistoryColumnValueSys = value; }
        }

        public int StatusHistorySys {
            get { return statusHistorySys; }
            set { statusHistorySys = value; }
        }

        public int CustomColumnSys {
            get { return customColumnSys; }
            set { customColumnSys = value; }
        }

        public string ColumnValue {
            get { return columnValue; }
            set { columnValue = value; }
        }
        #endregion
        #region Sorting
        public int CompareTo(object obj) {
            // Compares with this on the left, matching Compare(this, obj).
            return this.Compare(this, obj);
        }

        public int CompareTo(BDStatusHistoryColumnValues other) {
            return this.Compare(this, other);
        }

        public int Compare(object x, object y) {
            // Null and DBNull rank below any value and equal each other. Otherwise
            // StatusHistoryColumnValueSys decides, so values of one history entry order by their
            // own ids rather than by column.
            if (x == null || x is DBNull)
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            else if (y == null || y is DBNull)
                return 1;
            else
                return ((BDStatusHistoryColumnValues)x).StatusHistoryColumnValueSys.CompareTo(((BDStatusHistoryColumnValues)y).StatusHistoryColumnValueSys);
        }

        public int Compare(BDStatusHistoryColumnValues x, BDStatusHistoryColumnValues y) {
            // Casting to object sends typed calls through the untyped null checks.
            return this.Compare((object)x, (object)y);
        }
        #endregion

        #region IBasicData Interface

        void IBasicData.Initialize(System.Data.DataRow row) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        int IBasicData.Sys {
            // Exposes the row's own id as the IBasicData key, not the history or column id.
            get { return this.StatusHistoryColumnValueSys; }
        }

        string IBasicData.Name {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }

        bool IBasicData.CurrentValue {
            get { throw new System.Exception("The method or operation is not implemented."); }
        }
        #endregion
        #region Overrides
        public override string ToString() {
            // A null value prints as an empty string.
            return this.ColumnValue ?? string.Empty;
        }
        #endregion
    }
}
