/*
 * Records, for one organization filter and one custom column, whether every option of that column
 * passes the filter. BDOrganizationFilter.FilterList picks these records with the static
 * FilterList here. It then uses AllCustomColumnOptions to decide whether an option's key must also
 * appear in the filter's detail rows. Ordering goes through Compare(object, object) on
 * OrganizationFilterCustomColumnSys, and Clone copies all four fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GlobalLibrary;


namespace JalvoBex.BasicData
{
  public class BDOrganizationFilterCustomColumn : IComparable, IComparable<BDOrganizationFilterCustomColumn>, IComparer, IComparer<BDOrganizationFilterCustomColumn>, IBasicData, ICloneable
  {
        private int organizationFilterCustomColumnSys;
        private int organizationFilterSys;
        private int customColumnSys;
        private bool allCustomColumnOptions;

        #region Public Properties

        public int OrganizationFilterCustomColumnSys
        {
            get { return organizationFilterCustomColumnSys; }
            set { organizationFilterCustomColumnSys = value; }
        }

        public int OrganizationFilterSys
        {
            get { return organizationFilterSys; }
            set { organizationFilterSys = value; }
        }

        public int CustomColumnSys
        {
            get { return customColumnSys; }
            set { customColumnSys = value; }
        }

        public bool AllCustomColumnOptions
        {
            get { return allCustomColumnOptions; }
            set { allCustomColumnOptions = value; }
        }

        #endregion
     
        #region IComparable & IComparer interface implementations

        public int CompareTo(object obj)
        {
            return Compare(this, obj);
        }

        public int CompareTo(BDOrganizationFilterCustomColumn other)
        {
            return Compare(this, other);
        }

        /// <summary>
        /// Null and DBNull sort first and equal each other. Two records compare by
        /// OrganizationFilterCustomColumnSys, and an argument of another type makes the cast throw.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null || x is DBNull)
            {
                if (y == null || y is DBNull)
                    return 0;
                else
                    return -1;
            }

            if (y == null || y is DBNull)
                return 1;

            return ((BDOrganizationFilterCustomColumn)x).OrganizationFilterCustomColumnSys.CompareTo(((BDOrganizationFilterCustomColumn)y).OrganizationFilterCustomColumnSys);
        }

        public int Compare(BDOrganizationFilterCustomColumn x, BDOrganizationFilterCustomColumn y)
        {
            return Compare((object)x, (object)y);
        }

        #endregion

        void IBasicData.Initialize(System.Data.DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #region IBasicData Members

    /// <summary>
    /// Sys is this record's own key, not CustomColumnSys.
    /// </summary>
    int IBasicData.Sys
    {
      get { return this.OrganizationFilterCustomColumnSys; }
    }

    string IBasicData.Name
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    bool IBasicData.CurrentValue
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    #endregion

    /// <summary>
    /// Copies all four fields into a new record.
    /// </summary>
    public object Clone()
    {
        return new BDOrganizationFilterCustomColumn()
        { 
            organizationFilterCustomColumnSys = organizationFilterCustomColumnSys,
            organizationFilterSys = organizationFilterSys,
            customColumnSys = customColumnSys,
            allCustomColumnOptions = allCustomColumnOptions
        };
    }

    /// <summary>
    /// Returns a new list of the source records that belong to organizationFilterSys, further
    /// limited to one column when customColumnSys has a value; a null source gives an empty list.
    /// The result keeps source order and holds the same record objects. For example, records
    /// (filter 1, column 3), (filter 1, column 4) and (filter 2, column 3) with filter 1 and column
    /// 3 give only the first; with a null column they give the first two.
    /// </summary>
    public static List<BDOrganizationFilterCustomColumn> FilterList(int organizationFilterSys, int? customColumnSys, List<BDOrganizationFilterCustomColumn> sourceList)
    {
      List<BDOrganizationFilterCustomColumn> newList = new List<BDOrganizationFilterCustomColumn>();

      if (sourceList != null)
      {
        foreach (BDOrganizationFilterCustomColumn filterColumn in sourceList)
        {
          if (filterColumn.OrganizationFilterSys == organizationFilterSys)
          {
            if (customColumnSys == null || (customColumnSys != null && filterColumn.CustomColumnSys == customColumnSys.Value))
            {
              newList.Add(filterColumn);
            }
          }
        }
      }
      return newList;
    }	
  }
}
