/*
 * Represents one stored value of a custom column for a contact, keyed by ContactColumnValueSys and
 * linked to a contact key and a custom column key. Create builds a list of these from a DataSet
 * through the HelperLibrary ToList extension, and returns an empty list for missing input.
 * Ordering goes through Compare(object, object): null and DBNull come first, then rows sort by
 * key. Through IBasicData, the key serves as Sys and the stored value text serves as Name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using HelperLibrary;
using Extensions = HelperLibrary.DataSetEx;

namespace JalvoBex.BasicData
{
    /// <summary>
    /// Represents a row in table ContactColumnValues
    /// </summary>
    public class BDContactColumnValues : IComparable, IComparable<BDContactColumnValues>, System.Collections.IComparer, System.Collections.Generic.IComparer<BDContactColumnValues>, IBasicData
    {
        #region vars

        /// <summary>
        /// The row's own key: the sort key, and the value returned as IBasicData.Sys.
        /// </summary>
        private int contactColumnValueSys;
        private int contactSys;
        private int customColumnSys;
        /// <summary>
        /// The value is held as text whatever the custom column's kind; callers convert it as
        /// needed.
        /// </summary>
        private string columnValue;
        private bool isStatusValue;
        #endregion

        /// <summary>
        /// Get\Set ContactColumnValueSys
        /// </summary>
        /// 	 
        public int ContactColumnValueSys
        {
            get { return contactColumnValueSys; }
            set { contactColumnValueSys = value; }
        }
        /// <summary>
        /// Get\Set ContactSys
        /// </summary>
        /// 	 
        public int ContactSys
        {
            get { return contactSys; }
            set { contactSys = value; }
        }
        /// <summary>
        /// Get\Set CustomColumnSys
        /// </summary>
        /// 	 
        public int CustomColumnSys
        {
            get { return customColumnSys; }
            set { customColumnSys = value; }
        }
        /// <summary>
        /// Get\Set ColumnValue
        /// </summary>
        /// 	 
        public string ColumnValue
        {
            get { return columnValue; }
            set { columnValue = value; }
        }
        /// <summary>
        /// get/set IsStatusValue
        /// </summary>
        public bool IsStatusValue
        {
            get { return isStatusValue; }
            set
            {
                isStatusValue = value;
            }
        }
        /// <summary>
        /// initialization
        /// </summary>
        public BDContactColumnValues()
        {
        }

        
        /// <summary>
        /// Create a list of BDContactColumnValues from DataSet
        /// </summary>
        /// <param name="ds">DataSet to work from</param>
        /// <returns></returns>
        public static ArrayList<BDContactColumnValues> Create(DataSet ds)
        {
            // The list is created before the input checks, so a null DataSet or one with no tables
            // yields an empty list, never null.
            ArrayList<BDContactColumnValues> list = new ArrayList<BDContactColumnValues>();
            if (ds == null || ds.Tables.Count == 0)
            {
                return list;
            }
            // ToList is the HelperLibrary DataSetEx extension; its results are appended in the
            // order it returns them.
            list.AddRange(ds.ToList<BDContactColumnValues>());
            return list;
        }
        #region IComparer interface implementation
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="obj">compared object ContactColumnValues</param>
        /// <returns>результат</returns>
        public int CompareTo(object obj)
        {
            // Passes this as x, so a null obj always gives 1.
            return this.Compare(this, obj);
        }
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="other">compared object ContactColumnValues</param>
        /// <returns>результат</returns>
        public int CompareTo(BDContactColumnValues other)
        {
            return this.Compare(this, other);
        }
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            // Null and DBNull are equal to each other and sort before any instance: Compare(null,
            // a) is -1 and Compare(a, DBNull.Value) is 1.
            if (x == null || x is DBNull)
            {
                if (y == null || y is DBNull)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null || y is DBNull) return 1;
            // Compares keys only, so two rows with the same key and different values compare as 0.
            // A non-null argument of another type throws InvalidCastException.
            return ((BDContactColumnValues)x).ContactColumnValueSys.CompareTo(((BDContactColumnValues)y).ContactColumnValueSys);
        }
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(BDContactColumnValues x, BDContactColumnValues y)
        {
            // The object casts force the call onto the object overload; without them this method
            // would call itself without end.
            return this.Compare((object)x, (object)y);
        }
        #endregion

        void IBasicData.Initialize(System.Data.DataRow row)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reports this row's own key, not ContactSys, so several values for one contact still have
        /// distinct Sys values.
        /// </summary>
        int IBasicData.Sys
        {
            get { return this.ContactColumnValueSys; }
        }

        string IBasicData.Name
        {
            // Name is the stored value text, which may be null; ToString replaces null with an
            // empty string.
            get { return ColumnValue; }
        }

        bool IBasicData.CurrentValue
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        /// <summary>
        /// na
        /// </summary>
        public override string ToString()
        {
            // Returns an empty string for a null value, so display code never receives null.
            return ColumnValue ?? String.Empty;
        }
        
    }
}
