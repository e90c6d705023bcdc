/*
 * Converts a DataSet to typed collections by passing its first table to the DataTable ToList and
 * ToSortedList extensions. A null DataSet, or one with no tables, yields an empty collection
 * rather than null, and tables after the first are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace HelperLibrary
{
    public static class DataSetEx
    {
        /// <summary>
        /// This form passes useProperties as false.
        /// </summary>
        public static List<T> ToList<T>(this DataSet dataSetCopy)
        {
            return ToList<T>(dataSetCopy, false);
        }
        public static List<T> ToList<T>(this DataSet dataSetCopy, bool useProperties)
        { 
            List<T> genList = new List<T>();

            if (dataSetCopy != null)
            {
                if (dataSetCopy.Tables.Count > 0)
                {
                    genList = dataSetCopy.Tables[0].ToList<T>(useProperties);
                }
            }
            return genList;
        }
        public static SortedList<TKey, TValue> ToSortedList<TKey, TValue>(this DataSet dataSetCopy, string fieldKeyName, bool useProperties = false)
        {
            SortedList<TKey, TValue> result = new SortedList<TKey, TValue>();
            if (dataSetCopy != null)
            {
                if (dataSetCopy.Tables.Count > 0)
                {
                    result = dataSetCopy.Tables[0].ToSortedList<TKey, TValue>(fieldKeyName, useProperties);
                }
            }
            return result;
        }

    } 
}
