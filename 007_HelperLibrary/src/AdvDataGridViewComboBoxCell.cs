/*
 * Extends the grid's combo box cell so its entries can be Item objects with a tag, a value and
 * colors, and lets callers select or read entries by text, tag, value or index. Fill builds Item
 * entries from DataTable columns. While a cell is edited, the shared editing ComboBox switches to
 * owner draw if any entry is an Item, and editingControl_DrawItem draws each entry through
 * AdvComboBox.AdvDrawItem. Paint reuses that handler to draw the chosen entry in the cell when it
 * is not being edited. Lookups compare each entry's ToString() with the formatted value, so when
 * entries share the same text the first one wins.
 */
namespace HelperLibrary
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    public class AdvDataGridViewComboBoxCell : DataGridViewComboBoxCell
    {
        /// <summary>
        /// While this is typeof(Item), which the constructor sets, ParseFormattedValue returns the
        /// formatted value without conversion; any other type brings back the base parsing.
        /// </summary>
        public Type ItemValueType;
        /// <summary>
        /// Set by InitializeEditingControl, so DetachEditingControl removes the DrawItem handler
        /// only when it was added.
        /// </summary>
        private bool useOwnerDraw;
        /// <summary>
        /// Passed as the border color to every AdvDrawItem call; nothing here changes it.
        /// </summary>
        private Color borderItemColor = SystemColors.Window;

        public AdvDataGridViewComboBoxCell()
        {
            ItemValueType = typeof(Item);
        }

        public object SelectedItem
        {
            // Compares entries by display text, so this works for plain strings as well as Item
            // entries; returns null when nothing matches.
            get
            {
                foreach (object item in this.Items)
                {
                    if (item.ToString().Equals(this.FormattedValue))
                    {
                        return item;
                    }
                }
                return null;
            }

            set
            {
                // Only Item entries are checked, using Item.Equals; the loop does not stop, so the
                // last match becomes Value, and with no match Value is left as it was.
                foreach (object item in this.Items)
                {
                    if (item is Item && ((Item)item).Equals(value))
                    {
                        this.Value = item;
                    }
                }
            }
        }

        public object SelectedItemTag
        {
            get
            {
                object item = this.SelectedItem;
                // Gives null when nothing is selected or the selected entry is not an Item.
                if (item is Item && item != null)
                {
                    return ((Item)item).Tag;
                }
                return null;
            }

            set
            {
                foreach (object item in this.Items)
                {
                    // Entries whose Tag is null are skipped; as with SelectedItem, the last match
                    // wins and no match leaves Value unchanged.
                    if (item is Item && ((Item)item).Tag != null && ((Item)item).Tag.Equals(value))
                    {
                        this.Value = item;
                    }
                }
            }
        }

        /// <summary>
        /// Works like SelectedItemTag but uses Item.Value instead of Item.Tag.
        /// </summary>
        public object SelectedItemValue
        {
            get
            {
                object item = this.SelectedItem;
                if (item is Item && item != null)
                {
                    return ((Item)item).Value;
                }
                return null;
            }

            set
            {
                foreach (object item in this.Items)
                {
                    if (item is Item && ((Item)item).Value != null && ((Item)item).Value.Equals(value))
                    {
                        this.Value = item;
                    }
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                return IndexOfFormattedValue(this.FormattedValue);
            }

            set
            {
                // An out-of-range index clears the selection: with 3 items, setting -1 or 3 sets
                // Value to null, and setting 2 assigns Items[2].
                if (value < 0 || value >= Items.Count)
                {
                    this.Value = null;
                    return;
                }
                this.Value = this.Items[value];
            }
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (ItemValueType == typeof(Item))
            {
                return formattedValue;
            }
            else
            {
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base draws the cell first, and Item entries are then drawn over it.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            int paintIndex = IndexOfFormattedValue(formattedValue);
            if (paintIndex >= 0 && Items[paintIndex] is Item)
            {
                // Insets the area 2 px from the top-left corner; a 100x22 cell at (0,0) gives a
                // rectangle at (2,2) that is 78 wide and 16 high.
                Rectangle rect = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 22, cellBounds.Height - 6);
                // Calls the list handler directly with a null sender, so the cell's text is drawn
                // the same way as the list entry.
                editingControl_DrawItem(null, new DrawItemEventArgs(graphics, cellStyle.Font, rect, paintIndex, DrawItemState.Default));
            }
        }

        /// <summary>
        /// Linear search that returns the index of the first entry whose text matches, or -1.
        /// </summary>
        private int IndexOfFormattedValue(object formattedValue)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ToString().Equals(formattedValue))
                {
                    return i;
                }
            }
            return -1;
        }

        public void Fill(DataTable data, string ColumnName, string ColumnValue, string ColumnBackColor, string ColumnForeColor)
        {
            // Defaults to storing tags as strings.
            Fill(data, ColumnName, ColumnValue, ColumnBackColor, ColumnForeColor, true);
        }

        public void Fill(DataTable data, string ColumnName, string ColumnValue, string ColumnBackColor, string ColumnForeColor, bool enforceStringTypeForColumnValue)
        {
            // A null table adds nothing; rows are appended to the existing Items, which are not
            // cleared first.
            if (data == null) return;
            try
            {
                DataColumn colName = ColumnName == null ? null : data.Columns[ColumnName];
                DataColumn colValue = ColumnValue == null ? null : data.Columns[ColumnValue];
                DataColumn colBackColor = ColumnBackColor == null ? null : data.Columns[ColumnBackColor];
                DataColumn colForeColor = ColumnForeColor == null ? null : data.Columns[ColumnForeColor];

                foreach (DataRow row in data.Rows)
                {
                    Item item = new Item(row[colName]);
                    if (colValue != null)
                    {
                        // With enforcement on, the tag is the column's string form; otherwise it
                        // keeps the raw cell object.
                        item.Tag = enforceStringTypeForColumnValue ? Convert.ToString(row[colValue]) : row[colValue];
                    }
                    if (colBackColor != null)
                    {
                        item.BackColor = ExtendedGraphics.GetColorFromHex(row[colBackColor].ToString());
                    }
                    if (colForeColor != null)
                    {
                        item.ForeColor = ExtendedGraphics.GetColorFromHex(row[colForeColor].ToString());
                    }

                    this.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading columns or rows is rethrown with this message, with
                // the original exception as the inner exception.
                throw new Exception("Invalid Input Parameters.", ex);
            }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The editing ComboBox is shared by the grid, so its DrawMode is set again each time a
            // cell begins editing; a cell without Item entries sets it back to Normal.
            ComboBox cb = DataGridView.EditingControl as ComboBox;
            if (cb != null)
            {
                useOwnerDraw = false;
                foreach (object item in Items)
                {
                    if (item is Item)
                    {
                        useOwnerDraw = true;
                        break;
                    }
                }
                if (useOwnerDraw)
                {
                    cb.DrawMode = DrawMode.OwnerDrawFixed;
                    // This subscription must be matched by the removal in DetachEditingControl, or
                    // the shared control would keep drawing this cell's entries and the handlers
                    // would stack up.
                    cb.DrawItem += editingControl_DrawItem;
                }
                else
                {
                    cb.DrawMode = DrawMode.Normal;
                }
            }
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        }

        public override void DetachEditingControl()
        {
            ComboBox cb = DataGridView.EditingControl as ComboBox;
            if (cb != null && useOwnerDraw)
            {
                cb.DrawItem -= editingControl_DrawItem;
            }
            base.DetachEditingControl();
        }

        private void editingControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index means there is no entry to draw.
            if (e.Index < 0) return;
            // Colors come from this cell's own Style, not from the style used for the current
            // paint.
            AdvComboBox.AdvDrawItem(Items[e.Index], this.Style.BackColor, this.Style.ForeColor, borderItemColor, e);
        }
    }
}
