/*
 * Non-generic comparer that also carries a sort order and a column index.
 */
using System.Collections;

namespace System.Windows.Forms
{
    public interface ITreeListViewItemComparer : IComparer
    {
        SortOrder SortOrder { get; set; }
        int Column { get; set; }
    }
}
