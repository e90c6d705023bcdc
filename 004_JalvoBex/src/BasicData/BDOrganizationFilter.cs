/*
 * Models a saved organization filter whose All* flags say, for each kind of data, whether every
 * item passes or only items listed in filter detail rows. The two static FilterList methods apply
 * a filter to in-memory lists. They read the matching All* flag or per-column setting, ask
 * BDOrganizationFilterDetail.FilterDataSys for the sorted allowed keys, and remove items whose key
 * is absent. Ordering goes through Compare(object, object) on OrganizationFilterSys, and Clone
 * copies every field into a new instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GlobalLibrary;

namespace JalvoBex.BasicData
{
  public class BDOrganizationFilter : IComparable, IComparable<BDOrganizationFilter>, IComparer, IComparer<BDOrganizationFilter>, IBasicData, ICloneable
  {
        private int organizationFilterSys;
        private int organizationSys;
        private string organizationFilterName;
        private string description;
        private bool currentValue;
        private bool allStatuses;
        private bool allLocations;
        private bool allGroups;
        private bool allCustomColumns;
        private bool allResources;
        private bool allResourceTypes;
        private bool allCustomers;
        private bool allNoteOptions;
        private DateTime dateUpdated;

        #region Public Properties

        public int OrganizationFilterSys
        {
            get { return organizationFilterSys; }
            set { organizationFilterSys = value; }
        }

        public int OrganizationSys
        {
            get { return organizationSys; }
            set { organizationSys = value; }
        }

        public string OrganizationFilterName
        {
            get { return organizationFilterName; }
            set { organizationFilterName = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool CurrentValue
        {
          get { return currentValue; }
          set { currentValue = value; }
        }

        /// <summary>
        /// Each All* flag, when true, makes FilterList keep every item of its data type. When
        /// false, only items listed in this filter's detail rows survive.
        /// </summary>
        public bool AllStatuses
        {
            get { return allStatuses; }
            set { allStatuses = value; }
        }

        public bool AllLocations
        {
            get { return allLocations; }
            set { allLocations = value; }
        }

        public bool AllGroups
        {
            get { return allGroups; }
            set { allGroups = value; }
        }

        public bool AllCustomColumns
        {
            get { return allCustomColumns; }
            set { allCustomColumns = value; }
        }

        public bool AllResources
        {
            get { return allResources; }
            set { allResources = value; }
        }

        public bool AllResourceTypes
        {
            get { return allResourceTypes; }
            set { allResourceTypes = value; }
        }

        public bool AllCustomers
        {
            get { return allCustomers; }
            set { allCustomers = value; }
        }

        public bool AllNoteOptions
        {
            get { return allNoteOptions; }
            set { allNoteOptions = value; }
        }
        
        public DateTime DateUpdated
        {
            get { return dateUpdated; }
            set { dateUpdated = value; }
        }

        #endregion

        #region IComparable & IComparer interface implementations

        public int CompareTo(object obj)
        {
            return Compare(this, obj);
        }

        public int CompareTo(BDOrganizationFilter other)
        {
            return Compare(this, other);
        }

        /// <summary>
        /// Null and DBNull sort first and equal each other. Otherwise filters are ordered by
        /// OrganizationFilterSys, and an argument of another type makes the cast throw.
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

            return ((BDOrganizationFilter)x).OrganizationFilterSys.CompareTo(((BDOrganizationFilter)y).OrganizationFilterSys);
        }

        public int Compare(BDOrganizationFilter x, BDOrganizationFilter y)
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
      get { return this.OrganizationFilterSys; }
    }

    string IBasicData.Name
    {
      get { return this.OrganizationFilterName; }
    }

    bool IBasicData.CurrentValue
    {
      get { return this.CurrentValue; }
    }

    #endregion

    public override string ToString()
    {
      return this.OrganizationFilterName == null ? string.Empty : this.OrganizationFilterName;
    }

    /// <summary>
    /// Returns a new list and leaves the input untouched; a null input gives an empty list. A null
    /// filter, or one with OrganizationFilterSys of 0 or less, returns a plain copy. T must
    /// implement IBasicData because items are matched on Sys.
    /// </summary>
    public static List<T> FilterList<T>(List<T> list, FilterDataTypes filterDataType, BDOrganizationFilter filter, List<BDOrganizationFilterDetail> filterDetails) where T : IBasicData
    {
      if (list == null)
        return new List<T>();

      List<T> newList = new List<T>(list);
      List<int> matchingDataSysList;
      // Stays true for any data type without a case below, so such lists are returned unfiltered.
      bool allData = true;

      if (filter != null && filter.OrganizationFilterSys > 0)
      {
        switch (filterDataType)
        {
          case FilterDataTypes.Statuses:
            allData = filter.AllStatuses;
            break;

          case FilterDataTypes.Locations:
            allData = filter.AllLocations;
            break;

          case FilterDataTypes.Groups:
            allData = filter.AllGroups;
            break;

          case FilterDataTypes.CustomFields:
            allData = filter.AllCustomColumns;
            break;

          // Options are filtered per custom column by the other overload, so this one throws
          // instead of filtering them.
          case FilterDataTypes.CustomFieldOptions:
            throw new HelperLibrary.PException("Invalid FilterDataType 'CustomFieldOptions', please use the other method List<BDCustomColumnOptions> FilterList(List<BDCustomColumnOptions> list,...)");

          
          case FilterDataTypes.Resources:
            allData = filter.AllResources;
            break;

          case FilterDataTypes.ResourceTypes:
            allData = filter.AllResourceTypes;
            break;
  
          case FilterDataTypes.Customers:
            allData = filter.AllCustomers;
            break;
          
          case FilterDataTypes.NoteOptions:
            allData = filter.AllNoteOptions;
            break;

        }

        if (!allData)
        {
            // FilterDataSys returns the allowed keys sorted, which BinarySearch below relies on.
            // Passing null for the column takes every detail row of this data type.
            matchingDataSysList = BDOrganizationFilterDetail.FilterDataSys(filter.OrganizationFilterSys, filterDataType, null, filterDetails);
          // Walks backwards so RemoveAt does not shift items not yet visited. For example, allowed
          // keys [2, 5] and items with Sys 1, 2, 5, 9 leave only 2 and 5.
          for (int i = newList.Count - 1; i >= 0; i--)
          {
            if (matchingDataSysList.BinarySearch(newList[i].Sys) < 0)
              newList.RemoveAt(i);
          }
        }
      }
      return newList;
    }

    /// <summary>
    /// Filters custom field options in two stages: an optional restriction to one column, then the
    /// organization filter. Returns a new list, and a null input gives an empty list. A null
    /// filter, or one with a key of 0 or less, skips the second stage.
    /// </summary>
    public static List<BDCustomColumnOptions> FilterList(List<BDCustomColumnOptions> list, BDOrganizationFilter filter, List<BDOrganizationFilterDetail> filterDetails, List<BDOrganizationFilterCustomColumn> filterCustomColumns, int? customColumnSys)
    {
      if (list == null)
        return new List<BDCustomColumnOptions>();

      List<BDCustomColumnOptions> newList = new List<BDCustomColumnOptions>(list);

      // When a column key is given, options belonging to any other column are dropped first.
      if (customColumnSys != null)
      {
        for (int i = newList.Count - 1; i >= 0; i--)
        {
            if (newList[i].CustomColumnSys != customColumnSys.Value)
                newList.RemoveAt(i);
        }
      }

      if (filter != null && filter.OrganizationFilterSys > 0)
      {
        // Collects this filter's per-column settings, limited to customColumnSys when one is
        // given.
        List<BDOrganizationFilterCustomColumn> filterColums = BDOrganizationFilterCustomColumn.FilterList(filter.OrganizationFilterSys, customColumnSys, filterCustomColumns);
        if (filter != null && filterColums != null)
        {
            // Sorted allowed option keys for this filter. With a null column key every option
            // detail row of the filter counts; otherwise only rows for that column count.
            List<int> matchingDataSysList = BDOrganizationFilterDetail.FilterDataSys(filter.OrganizationFilterSys, FilterDataTypes.CustomFieldOptions, customColumnSys, filterDetails);
          bool allData;
          // For each option, a matching column setting with AllCustomColumnOptions keeps it
          // outright. An option whose column has no setting, or whose setting is false, must
          // appear in the allowed keys. For example, column 3 set to all keeps every one of its
          // options, while column 4 with no setting keeps only its listed option keys.
          for (int i = newList.Count - 1; i >= 0; i--)
          {
            allData = false;
            foreach (BDOrganizationFilterCustomColumn filterColum in filterColums)
            {
              if (filterColum.CustomColumnSys == newList[i].CustomColumnSys)
              {
                allData = filterColum.AllCustomColumnOptions;
                break;
              }
            }
            if (!allData && matchingDataSysList.BinarySearch(newList[i].CustomColumnOptionSys) < 0)
                newList.RemoveAt(i);
          }
        }
      }
      return newList;
    }

    /// <summary>
    /// Copies every field into a new filter. All fields are value types or strings, so the copy
    /// shares no mutable state with the original.
    /// </summary>
    public object Clone()
    {
        return new BDOrganizationFilter()
        {
            allCustomColumns = allCustomColumns,
            allCustomers = allCustomers,
            allGroups = allGroups,
            allLocations = allLocations,
            allNoteOptions = allNoteOptions,
            allResources = allResources,
            allResourceTypes = allResourceTypes,
            allStatuses = allStatuses,
            currentValue = currentValue,
            dateUpdated = dateUpdated,
            description = description,
            organizationFilterName = organizationFilterName,
            organizationFilterSys = organizationFilterSys,
            organizationSys = organizationSys
        };
    }
  }
}
