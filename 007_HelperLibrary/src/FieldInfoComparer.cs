/*
 * Non-generic comparer that orders FieldInfo objects by name, for sorts that take an IComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Reflection;

namespace HelperLibrary
{
    public class FieldInfoComparer : IComparer
    {

        /// <summary>
        /// Sort Ascending from Name
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            // Nulls sort before everything else; any other argument that is not a FieldInfo throws
            // InvalidCastException, and names compare with current-culture rules.
            if (x == null)
            {
                if (y == null)
                    return 0;

                return -1;
            }

            if (y == null)
                return 1;

            return ((FieldInfo)x).Name.CompareTo(((FieldInfo)y).Name);
        }
    }


}
