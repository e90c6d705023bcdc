/*
 * Stores one allowed item of an organization filter: the filter key, the kind of data as an int,
 * the allowed item key and, for custom field options, the owning column. FilterDataSys gathers
 * these rows into a sorted key list that BDOrganizationFilter.FilterList binary-searches. Ordering
 * goes through Compare(object, object) on OrganizationFilterDetailSys, and Clone copies all five
 * fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GlobalLibrary;

namespace JalvoBex.BasicData
{
  public class BDOrganizationFilterDetail : IComparable, IComparable<BDOrganizationFilterDetail>, IComparer, IComparer<BDOrganizationFilterDetail>, IBasicData, ICloneable
  {
    private int organizationFilterDetailSys;
    private int organizationFilterSys;
    private int filterDataTypeSys;
    private int dataSys;
    private int customColumnSys;

    #region Public Properties

    public int OrganizationFilterDetailSys
    {
      get { return organizationFilterDetailSys; }
      set { organizationFilterDetailSys = value; }
    }

    public int OrganizationFilterSys
    {
      get { return organizationFilterSys; }
      set { organizationFilterSys = value; }
    }

    public int FilterDataTypeSys
    {
      get { return filterDataTypeSys; }
      set { filterDataTypeSys = value; }
    }

    /// <summary>
    /// Reads the stored int as the enum only when it is a defined member. Any other value is traced
    /// as a warning and reported as the enum default, while the raw value stays in
    /// FilterDataTypeSys.
    /// </summary>
    public FilterDataTypes FilterDataTypes
    {
      get 
      {
        if (Enum.IsDefined(typeof(FilterDataTypes), this.filterDataTypeSys))
          return (FilterDataTypes)this.filterDataTypeSys;
        else
        {
          System.Diagnostics.Trace.WriteLine(string.Format("[Warning]: FilterDataTypes '{0}' is not defined.", this.filterDataTypeSys));
          return default(FilterDataTypes);
        }
      }
      set { this.filterDataTypeSys = (int)value; }
    }

    public int DataSys
    {
      get { return dataSys; }
      set { dataSys = value; }
    }

    public int CustomColumnSys
    {
      get { return customColumnSys; }
      set { customColumnSys = value; }
    }

    #endregion

    public BDOrganizationFilterDetail()
    {

    }

    public BDOrganizationFilterDetail(int organizationFilterDetailSys, int organizationFilterSys, int filterDataTypeSys, int dataSys, int customColumnSys)
    {
      this.organizationFilterDetailSys = organizationFilterDetailSys;
      this.organizationFilterSys = organizationFilterSys;
      this.filterDataTypeSys = filterDataTypeSys;
      this.dataSys = dataSys;
      this.customColumnSys = customColumnSys;
    }

    #region IComparable & IComparer interface implementations

    public int CompareTo(object obj)
    {
      return Compare(this, obj);
    }

    public int CompareTo(BDOrganizationFilterDetail other)
    {
      return Compare(this, other);
    }

    /// <summary>
    /// Null and DBNull sort first. Two rows compare by OrganizationFilterDetailSys, and an argument
    /// of another type makes the cast throw.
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

      return ((BDOrganizationFilterDetail)x).OrganizationFilterDetailSys.CompareTo(((BDOrganizationFilterDetail)y).OrganizationFilterDetailSys);
    }

    public int Compare(BDOrganizationFilterDetail x, BDOrganizationFilterDetail y)
    {
      return Compare((object)x, (object)y);
    }

    #endregion

    void IBasicData.Initialize(System.Data.DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #region IBasicData Members

    int IBasicData.Sys
    {
      get { return this.OrganizationFilterDetailSys; }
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

    public object Clone()
    {
      return new BDOrganizationFilterDetail()
      {
        customColumnSys = this.customColumnSys,
        dataSys = this.dataSys,
        filterDataTypeSys = this.filterDataTypeSys,
        organizationFilterDetailSys = this.organizationFilterDetailSys,
        organizationFilterSys = this.organizationFilterSys
      };
    }

    /// <summary>
    /// Selects DataSys from rows of the given filter and data type and returns them sorted
    /// ascending, which callers need for BinarySearch. A null source gives an empty list, and
    /// duplicate keys are kept.
    /// </summary>
    public static List<int> FilterDataSys(int organizationFilterSys, FilterDataTypes filterDataType, int? customColumnSys, List<BDOrganizationFilterDetail> sourceList)
    {
      List<int> dataSysList = new List<int>();
      if (sourceList != null)
      {
        foreach (BDOrganizationFilterDetail filterDetail in sourceList)
        {
          if (filterDetail.OrganizationFilterSys == organizationFilterSys && filterDetail.FilterDataTypeSys == (int)filterDataType)
          {
            // A null column key accepts every matching row. With a column key, a row passes only
            // when its CustomColumnSys matches and the type is CustomFieldOptions, so any other
            // type yields nothing. For example, rows for columns 3 and 4 with column 3 requested
            // give only column 3's keys.
            if (customColumnSys == null || (customColumnSys != null && filterDetail.CustomColumnSys == customColumnSys.Value && filterDataType == FilterDataTypes.CustomFieldOptions))
            {
              dataSysList.Add(filterDetail.DataSys);
            }
          }
        }
      }
      // Sorting turns keys 9, 2, 5 into 2, 5, 9.
      dataSysList.Sort();
      return dataSysList;
    }
  }
}
