/*
 * Models one column category row: a key, a parent key, an organization key, display text, a system
 * name and three flags, all held in plain settable properties. The System property turns the
 * stored SystemName into a ColumnCategorySystems value and falls back to None. Ordering is by
 * ColumnCategorySys alone. All four comparison entry points funnel into Compare(object, object),
 * which puts null and DBNull before any instance. The IBasicData members expose the key, name and
 * current flag under the interface's generic names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using GlobalLibrary;
using HelperLibrary;

namespace JalvoBex.BasicData
{
    /// <summary>
    /// Implements both IComparable and IComparer, so a list can sort itself, or any instance can be
    /// passed as the comparer; Compare reads no state of the instance it is called on.
    /// </summary>
    public class BDColumnCategories : IComparable, IComparable<BDColumnCategories>, System.Collections.IComparer, System.Collections.Generic.IComparer<BDColumnCategories>, IBasicData
    {
        #region vars

        /// <summary>
        /// Sole sort key, also returned as IBasicData.Sys; it is 0 until assigned.
        /// </summary>
        private int columnCategorySys;
        private int parentColumnCategorySys;
        private int organizationSys;
        private string columnCategoryName;
        private string description;
        private string systemName;
        /// <summary>
        /// Surfaced to IBasicData consumers through the explicit IBasicData.CurrentValue below.
        /// </summary>
        private bool currentValue;
        private bool isSystem;
        private bool isVisible;
        #endregion

        /// <summary>
        /// Get\Set ColumnCategorySys
        /// </summary>
        /// 	 
        public int ColumnCategorySys
        {
            get { return columnCategorySys; }
            set { columnCategorySys = value; }
        }
        /// <summary>
        /// Get\Set ParentColumnCategorySys
        /// </summary>
        /// 	 
        public int ParentColumnCategorySys
        {
            get { return parentColumnCategorySys; }
            set { parentColumnCategorySys = value; }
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
        /// Get\Set ColumnCategoryName
        /// </summary>
        /// 	 
        public string ColumnCategoryName
        {
            get { return columnCategoryName; }
            set { columnCategoryName = value; }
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
        /// Get\Set SystemName
        /// </summary>
        /// 	 
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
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
        /// Get\Set IsSystem
        /// </summary>
        /// 	 
        public bool IsSystem
        {
            get { return isSystem; }
            set { isSystem = value; }
        }
        /// <summary>
        /// set/get IsVisible
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; }
        }
        /// <summary>
        /// initialization
        /// </summary>
        public BDColumnCategories()
        {
        }

        /// <summary>
        /// returns enum Systems from systemName
        /// </summary>
        public ColumnCategorySystems System
        {
            get
            {
                // The null/empty check runs first because Enum.IsDefined throws on a null value.
                // IsDefined matches exactly, with case, so Parse's ignoreCase flag never widens
                // the match: a SystemName that differs from a member only in letter case returns
                // None rather than that member.
                if (!String.IsNullOrEmpty(this.SystemName) && Enum.IsDefined(typeof(ColumnCategorySystems), this.SystemName))
                {
                    return (ColumnCategorySystems)Enum.Parse(typeof(ColumnCategorySystems), this.SystemName, true);
                }
                return ColumnCategorySystems.None;
            }
        }

        #region IComparer interface implementation
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="obj">compared object ColumnCategories</param>
        /// <returns>результат</returns>
        public int CompareTo(object obj)
        {
            // Passes this as x, so x is never null here: a null or DBNull obj gives 1, and
            // anything that is not a BDColumnCategories fails the cast inside Compare.
            return this.Compare(this, obj);
        }
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="other">compared object ColumnCategories</param>
        /// <returns>результат</returns>
        public int CompareTo(BDColumnCategories other)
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
            // Null and DBNull count as equal and smaller than any instance: Compare(null,
            // DBNull.Value) is 0, Compare(null, a) is -1 and Compare(a, null) is 1.
            if (x == null || x is DBNull)
            {
                if (y == null || y is DBNull)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null || y is DBNull) return 1;
            // Only the keys are compared, so two categories with the same ColumnCategorySys and
            // different names compare as 0. For example, keys 3 and 7 give -1. A non-null argument
            // of another type throws InvalidCastException.
            return ((BDColumnCategories)x).ColumnCategorySys.CompareTo(((BDColumnCategories)y).ColumnCategorySys);
        }
        /// <summary>
        /// IComparer interface implementation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(BDColumnCategories x, BDColumnCategories y)
        {
            // The casts make the call bind to the object overload; without them overload
            // resolution would pick this same method and recurse without end.
            return this.Compare((object)x, (object)y);
        }
        #endregion

        void IBasicData.Initialize(System.Data.DataRow row)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// These explicit members are reachable only through an IBasicData reference. They map the
        /// interface's Sys, Name and CurrentValue onto this row's own key, name and flag.
        /// </summary>
        int IBasicData.Sys
        {
            get { return this.ColumnCategorySys; }
        }

        string IBasicData.Name
        {
            get { return this.ColumnCategoryName; }
        }

        bool IBasicData.CurrentValue
        {
            get { return this.CurrentValue; }
        }
        /// <summary>
        /// na
        /// </summary>
        public override string ToString()
        {
            // A null name becomes an empty string, so callers that display or bind the object
            // never receive null.
            return this.ColumnCategoryName??String.Empty;
        }
    }
}
