/*
 * Plain data holder that describes one sort on a grid column; it has no behavior, and callers set
 * and read every property.
 */
using System;
using System.ComponentModel;

namespace HelperLibrary
{
    public class ColumnSorting
    {
        public int ColumnIndex { get; set; }
        public string ColumnName { get; set; }
        public ListSortDirection Direction { get; set; }
        public DateTime TimeClicked { get; set; }
        public string GridName { get; set; }
        public string MappedColumnName { get; set; }
    }
}
