using System;
using System.Collections.Generic;
using System.Data;
using HelperLibrary;
using Extensions = HelperLibrary.DataSetEx;

namespace JalvoBex.BasicData
{
	/// <summary>
	/// Represents a row in table CustomColumnOptions
	/// </summary>
    public class BDCustomColumnOptions : IComparable, IComparable<BDCustomColumnOptions>, System.Collections.IComparer, System.Collections.Generic.IComparer<BDCustomColumnOptions>, IBasicData
	{
		#region vars

		private int customColumnOptionSys;
		private int customColumnSys;
		private int organizationSys;
        private string optionName;
		private string description;
		private bool currentValue;
		#endregion

		/// <summary>
		/// Get\Set CustomColumnOptionSys
		/// </summary>
		/// 	 
		public int CustomColumnOptionSys
		{
			get { return customColumnOptionSys; }
			set { customColumnOptionSys = value; }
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
		/// Get\Set OrganizationSys
		/// </summary>
		/// 	 
		public int OrganizationSys
		{
			get { return organizationSys; }
			set { organizationSys = value; }
		}
		/// <summary>
		/// Get\Set OptionName
		/// </summary>
		/// 
		public string OptionName
		{
			get { return optionName; }
			set { optionName = value; }
		}
		/// <summary>
		/// Get\Set Description
		/// </summary>
		/// 	 
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		/// <summary>
		/// Get\Set CurrentValue
		/// </summary>
		/// 	 
		public bool CurrentValue
		{
			get { return currentValue; }
			set { currentValue = value; }
		}

		/// <summary>
		/// initialization
		/// </summary>
		public BDCustomColumnOptions()
		{
		}
		
		/// <summary>
		/// Create a list of BDCustomColumnOptions from DataSet
		/// </summary>
		/// <param name="ds">DataSet to work from</param>
		/// <returns></returns>
		public static ArrayList<BDCustomColumnOptions> Create(DataSet ds)
		{
			ArrayList<BDCustomColumnOptions> list = new ArrayList<BDCustomColumnOptions>();
			// A null DataSet, or one with no tables, gives an empty list rather than null.
			if (ds == null || ds.Tables.Count == 0)
			{
				return list;
			}
			list.AddRange(ds.ToList<BDCustomColumnOptions>());
			return list;
		}
		#region IComparer interface implementation
		/// <summary>
        /// IComparer interface implementation
		/// </summary>
        /// <param name="obj">compared object CustomColumnOptions</param>
		/// <returns>результат</returns>
        public int CompareTo(object obj)
        {
            return this.Compare(this, obj);
        }
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="other">compared object CustomColumnOptions</param>
        /// <returns>результат</returns>
        public int CompareTo(BDCustomColumnOptions other)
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
            // Null and DBNull sort before any option and equal each other.
            if (x == null || x is DBNull)
            {
                if (y == null || y is DBNull)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null || y is DBNull) return 1;
            return ((BDCustomColumnOptions)x).CustomColumnOptionSys.CompareTo(((BDCustomColumnOptions)y).CustomColumnOptionSys);
        }
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(BDCustomColumnOptions x, BDCustomColumnOptions y)
        {
            return this.Compare((object)x, (object)y);
        }
        #endregion

        void IBasicData.Initialize(System.Data.DataRow row)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        int IBasicData.Sys
        {
            get { return this.CustomColumnOptionSys; }
        }

        string IBasicData.Name
        {
            get { return this.OptionName; }
        }

        bool IBasicData.CurrentValue
        {
            // Unlike some related types, this interface member returns the stored flag rather than
            // throwing.
            get { return CurrentValue; }
        }
        /// <summary>
        /// na
        /// </summary>
        public override string ToString()
        {
            return OptionName ?? String.Empty;
        }

        /// <summary>
        /// Take an incoming dataset and strip out the custom column options that were not for the passed custom column
        /// </summary>
        /// <param name="dsSource"></param>
        /// <param name="customColumnSys"></param>
        /// <returns></returns>
        public static DataSet Filter(DataSet dsSource, int customColumnSys)
        {
            // Null passes straight through, so callers must still check the result for null.
            if (dsSource == null) return dsSource;

            // This builds a new DataSet, so the source DataSet is not modified.
            DataSet dataSet = new DataSet();

            foreach (DataTable tableSource in dsSource.Tables)
            {
                DataTable dataTable = dataSet.Tables.Add(tableSource.TableName);

                foreach (DataColumn columnSource in tableSource.Columns)
                {
                    // Columns are copied with name, type and expression only. Keys, constraints
                    // and relations are not carried over.
                    DataColumn columnDest = dataTable.Columns.Add(
                        columnSource.ColumnName,
                        columnSource.DataType,
                        columnSource.Expression);
                    columnDest.Caption = columnSource.Caption;
                }

                foreach (DataRow rowSource in tableSource.Rows)
                {
                    // Every table must have a CustomColumnSys column, or the indexer throws. A
                    // DBNull there makes Convert.ToInt32 throw InvalidCastException.
                    if (customColumnSys == Convert.ToInt32(rowSource["CustomColumnSys"]))
                    {
                        DataRow rowDest = dataTable.NewRow();
                        foreach (DataColumn col in tableSource.Columns)
                        {
                            // Calculated columns, meaning those with a non-empty Expression, are
                            // read-only, and assigning to one throws.
                            rowDest[col.ColumnName] = rowSource[col];
                        }
                        dataTable.Rows.Add(rowDest);
                    }
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Take an incoming list of custom column options and remove any entries that are not associated with the passed custom column
        /// </summary>
        /// <param name="listSource">Source List</param>
        /// <param name="customColumnSys">Custom column sys to filter list with</param>
        /// <returns>Returns filter List</returns>
        public static List<BDCustomColumnOptions> FilterList(List<BDCustomColumnOptions> listSource, Nullable<int> customColumnSys)
        {
            // A null list is returned as null.
            if (listSource == null) return listSource;
            // The filter works on a copy, so the caller's list keeps all its entries.
            List<BDCustomColumnOptions> listCustomColumOptions = new List<BDCustomColumnOptions>(listSource);
            // A null customColumnSys means no filter, and every option is kept.
            if (customColumnSys.HasValue)
            {
                // The loop walks backwards so RemoveAt does not shift entries that have not been
                // checked yet. For example, removing index 4 of 5 leaves indexes 0 to 3 in place.
                for (int i = listCustomColumOptions.Count - 1; i >= 0; i--)
                {
                    if (listCustomColumOptions[i].CustomColumnSys != customColumnSys.Value)
                    {
                        listCustomColumOptions.RemoveAt(i);
                    }
                }
            }
            return listCustomColumOptions;
        }
    }
}
