/*
 * Serializable column value types: string, boolean, int, double and date-time.
 */
using System;

namespace HelperLibrary.TreeList
{
    [Serializable]
    public enum ColumnDataTypes
    {
        String,
        Boolean,
        Int,
        Double,
        DateTime,
    }
}
