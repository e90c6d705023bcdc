/*
 * Adds sorting and searching on a property to BindingList. ApplySortCore sorts the inner list in
 * place through Compare, which flips the sign of OnComparison for descending order, and then
 * raises a Reset change. FindCore scans the items in order and returns the first match under
 * OnEquals. Both only work when the wrapped Items collection is a List<T>; otherwise they do
 * nothing or return -1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace HelperLibrary
{
    public class BindingListEx<T> : BindingList<T> where T : class
    {
        bool _isSorted;
        ListSortDirection _sortDirection;
        PropertyDescriptor _sortProperty;

        public BindingListEx() : base()
        {
        }

        public BindingListEx(IList<T> list)
            : base(list)
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override void RemoveSortCore()
        {
            _sortDirection = ListSortDirection.Ascending;
            _sortProperty = null;
            _isSorted = false;
        }

        protected override void ApplySortCore(PropertyDescriptor prop,
            ListSortDirection direction)
        {
            _sortProperty = prop;
            _sortDirection = direction;

            var listRef = this.Items as List<T>;
            // If the wrapped list is not a List<T>, the property and direction are still recorded,
            // but nothing is sorted and IsSortedCore stays false.
            if (listRef == null) return;

            listRef.Sort(Compare);
            _isSorted = true;

            // A Reset with index -1 tells bound controls that the whole list has changed.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override bool SupportsSearchingCore
        {
            get
            {
                return true;
            }
        }

        protected override int FindCore(PropertyDescriptor property, object key)
        {
            if (property == null)
                return -1;

            // Get the items list
            var itemsAsList = this.Items as List<T>;
            if (itemsAsList == null)
                return -1;

            // Iterate the items to find the one we look for
            foreach (T current in itemsAsList)
            {
                var value = property.GetValue(current);
                var b = OnEquals(key, value);

                // IndexOf searches the list again and returns the first position of an item equal
                // to current.
                if (b)
                    return IndexOf(current);
            }

            return -1;
        }

        protected virtual int Compare(T lhs, T rhs)
        {
            var result = OnComparison(lhs, rhs);
            if (_sortDirection == System.ComponentModel.ListSortDirection.Descending)
                result = -result;
            return result;
        }

        /// <summary>
        /// Orders null first, then DBNull, then all other values. So ascending values null, 5,
        /// DBNull come out as null, DBNull, 5. Values that implement IComparable use CompareTo.
        /// Otherwise equal values give 0, and any other pair is ordered by comparing their ToString
        /// text.
        /// </summary>
        protected virtual int OnComparison(T lhs, T rhs)
        {
            object lhsValue = lhs == null ? null : _sortProperty.GetValue(lhs);
            object rhsValue = rhs == null ? null : _sortProperty.GetValue(rhs);

            if (lhsValue == null)
            {
                if (rhsValue != null)
                    return -1;

                return 0;
            }

            if (lhsValue == DBNull.Value)
            {
                if (rhsValue != DBNull.Value)
                    return -1;

                return 0;
            }

            // If right is null or DBNull, left is greater
            if (rhsValue == null || rhsValue == DBNull.Value)
                return 1;

            // Check for comparable object
            IComparable comparable = lhsValue as IComparable;
            if (comparable != null)
                return comparable.CompareTo(rhsValue);

            // Check for equals
            if (lhsValue.Equals(rhsValue))
                return 0;

            // Not comparable, compare ToString
            return lhsValue.ToString().CompareTo(rhsValue.ToString());
        }

        /// <summary>
        /// Two nulls or two DBNulls count as equal. A mix of null or DBNull with anything else
        /// never matches.
        /// </summary>
        protected virtual bool OnEquals(object x, object y)
        {
            // Handle nulls

            if ((x == null && y == null) ||
                (x == DBNull.Value && y == DBNull.Value))
                return true;

            if (x == null || y == null || x == DBNull.Value || y == DBNull.Value)
                return false;

            return x.Equals(y);
        }
    }
}
