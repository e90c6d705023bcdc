/*
 * Grid group contract, comparable and cloneable, with text, value, collapsed flag, column, item
 * count and height.
 */
using System;
using System.Windows.Forms;

namespace HelperLibrary
{
    public interface IOutlookGridGroup : IComparable, ICloneable
    {
        string Text { get; set; }
        object Value { get; set; }
        bool Collapsed { get; set; }

        DataGridViewColumn Column { get; set; }
        int ItemCount { get; set; }
        int Height { get; set; }

    }
}
