/*
 * Shows a ComboBox whose entries it draws itself, so each Item entry can carry its own back
 * colour, fore colour and font. Entries come from Fill, which turns DataTable rows into Items, or
 * from FillWithEnum, which adds one Item per enum member. SelectedItemName and SelectedItemTag
 * read or set the selection through each Item's Value or Tag. When an Item is selected, or when
 * the list opens, its colours are copied onto the control itself, and later drawing uses those
 * colours as its fallback.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;

namespace HelperLibrary
{
  public class AdvComboBox : ComboBox
  {
    public AdvComboBox()
		{
      // OwnerDrawFixed makes the control raise DrawItem for every entry, and OnDrawItem handles
      // that event.
      this.DrawMode = DrawMode.OwnerDrawFixed;
      DrawItem += new DrawItemEventHandler(OnDrawItem);
      SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
      DropDown += new EventHandler(OnDropDown);
      // The default border colour equals the window background, so item borders stay invisible
      // until a caller sets another colour.
      BorderItemColor = SystemColors.Window;
		}

    private Color borderItemColor;

    public Color BorderItemColor
    {
      get { return borderItemColor; }
      // Invalidate forces a repaint, so a new border colour shows at once.
      set { borderItemColor = value; this.Invalidate(); }
    }

    private void OnDrawItem(object sender, DrawItemEventArgs e)
    {
      // DrawItem can report index -1 when there is no entry to draw, and Items[-1] would throw.
      if (e.Index < 0)
      {
        return;
      }
      AdvDrawItem(Items[e.Index], this.BackColor, this.ForeColor, BorderItemColor, e);
    }

    /// <summary>
    /// Colours come in as parameters rather than from a control. Entries that are not Item, and
    /// bounds with no width or height, draw nothing.
    /// </summary>
    public static void AdvDrawItem(object obItem, Color backColor, Color foreColor,
                                   Color borderItemColor,
                                   DrawItemEventArgs e)
    {
      if ((e.Index == -1) || !(obItem is Item))
      {
        return;
      }
      if (e.Bounds.Width <= 0)
        return;
      if (e.Bounds.Height <= 0)
        return;

      Item item = (Item)obItem;
      Graphics g = e.Graphics;
      Brush brush;
      Color itemBackColor, itemForeColor;

      // Only these four exact flag sets use the highlight colours. A state such as Selected
      // together with ComboBoxEdit matches none of them and falls back to the item's own colours.
      if ((e.State == (DrawItemState.NoAccelerator | DrawItemState.NoFocusRect | DrawItemState.Selected)) ||
         (e.State == (DrawItemState.NoAccelerator | DrawItemState.NoFocusRect | DrawItemState.Selected | DrawItemState.Focus)) ||
         (e.State == (DrawItemState.NoAccelerator | DrawItemState.Selected)) ||
         (e.State == (DrawItemState.NoAccelerator | DrawItemState.Selected | DrawItemState.Focus)))
      {
        itemBackColor = SystemColors.Highlight;
        itemForeColor = SystemColors.HighlightText;
      }
      else
      {
        // Color.Empty means the item has no colour of its own, so the colour passed in is used.
        // OnDrawItem passes the control's current colours.
        itemBackColor = item.BackColor == Color.Empty ? backColor : item.BackColor;
        itemForeColor = item.ForeColor == Color.Empty ? foreColor : item.ForeColor;
      }

      // The fill is a vertical gradient from the colour returned by
      // ExtendedGraphics.LighterColor(itemBackColor, 96) down to itemBackColor. The brush is
      // disposed when the block ends.
      using (brush = new LinearGradientBrush(e.Bounds, ExtendedGraphics.LighterColor(itemBackColor, 96),
          itemBackColor, LinearGradientMode.Vertical))
      {
        g.FillRectangle(brush, e.Bounds);

        using (Pen p = new Pen(borderItemColor))
        {
          g.DrawRectangle(p, e.Bounds);
        }

        using (Brush textBrush = new SolidBrush(itemForeColor))
        {
          g.DrawString(item.ToString(), item.TextFont == null ? e.Font : item.TextFont, textBrush, e.Bounds);
        }

        // The focus rectangle is drawn last so it sits on top of the fill and the text.
        e.DrawFocusRectangle();
      }
    }

    private void OnSelectedIndexChanged(object sender, EventArgs e)
    {
      // Copying the item's colours onto the control changes the fallback colours that AdvDrawItem
      // gets for every Item whose colours are Empty. Those items then pick up the previously
      // selected item's colours.
      if ((SelectedItem != null) && (SelectedItem is Item))
      {
        Color backColor, foreColor;
        Item item = (Item)SelectedItem;
        backColor = item.BackColor == Color.Empty ? this.BackColor : item.BackColor;
        foreColor = item.ForeColor == Color.Empty ? this.ForeColor : item.ForeColor;
        this.BackColor = backColor;
        this.ForeColor = foreColor;
      }
    }

    private void OnDropDown(object sender, EventArgs e)
    {
      // Applies the same recolouring when the list is opened.
      if ((SelectedItem != null) && (SelectedItem is Item))
      {
        Color backColor, foreColor;
        Item item = (Item)SelectedItem;
        backColor = item.BackColor == Color.Empty ? this.BackColor : item.BackColor;
        foreColor = item.ForeColor == Color.Empty ? this.ForeColor : item.ForeColor;
        this.BackColor = backColor;
        this.ForeColor = foreColor;
      }
    }

    public void Fill(DataTable data,
                     string ColumnName, string ColumnValue, string ColumnBackColor, string ColumnForeColor)
    {
      // By default the value column is stored in Tag as a string.
      Fill(data, ColumnName, ColumnValue, ColumnBackColor, ColumnForeColor, true);
    }

    public void Fill(DataTable data,
                     string ColumnName, string ColumnValue, string ColumnBackColor, string ColumnForeColor,
                     bool enforceStringTypeForColumnValue)
    {
      if (data == null)
        return;

      try
      {
        // A null name leaves that Item property unset. A name the table lacks yields a null column
        // from the DataColumnCollection indexer, so it is skipped in the same way.
        DataColumn dataColumn = ColumnName == null ? null : data.Columns[ColumnName];
        DataColumn valueColumn = ColumnValue == null ? null : data.Columns[ColumnValue];
        DataColumn backColumn = ColumnBackColor == null ? null : data.Columns[ColumnBackColor];
        DataColumn foreColumn = ColumnForeColor == null ? null : data.Columns[ColumnForeColor];

        // Fill appends to the existing items without clearing them. Updates are suspended while
        // rows are added, and the finally block resumes them even if a row fails.
        this.BeginUpdate();
        this.SuspendLayout();

        foreach (DataRow dataRow in data.Rows)
        {
          Item item = new Item();
          if (dataColumn != null)
          {
            item.Value = dataRow[dataColumn];
          }

          if (valueColumn != null)
          {
            // With enforcement on, a cell value of 5 is stored as "5". A DBNull cell becomes an
            // empty string.
            item.Tag = enforceStringTypeForColumnValue ? Convert.ToString(dataRow[valueColumn]) : dataRow[valueColumn];
          }

          if (backColumn != null)
          {
            // The cell's text goes through GetColorFromHex, and a DBNull cell yields an empty
            // string.
            item.BackColor = ExtendedGraphics.GetColorFromHex(dataRow[backColumn].ToString());
          }
          if (foreColumn != null)
          {
            item.ForeColor = ExtendedGraphics.GetColorFromHex(dataRow[foreColumn].ToString());
          }
          this.Items.Add(item);
        }
      }
      catch (Exception ex)
      {
        // Any failure is rethrown with the original exception kept as the inner exception.
        throw new Exception("Invalid Input Parameters.", ex);
      }
      finally
      {
        this.EndUpdate();
        this.ResumeLayout();
      }
    }

    /// <summary>
    /// With no selectedItem given, the first entry is selected. An enum with no members makes
    /// SelectedIndex = 0 throw.
    /// </summary>
    public void FillWithEnum<T>(T? selectedItem = null)
        where T: struct
    {
      Type type = typeof(T);

      if (!type.IsEnum)
        throw new ArgumentException("T must be an enumerated type");

      this.SuspendLayout();

      try
      {
        // Unlike Fill, this method replaces any existing entries.
        Items.Clear();

        // Each member value is unboxed to int and becomes the Tag, and the text from
        // EnumEx.GetText for the member name becomes the Value.
        foreach (int value in System.Enum.GetValues(type))
        {
          Items.Add(new Item(EnumEx.GetText(System.Enum.GetName(type, value)), value));
        }

        if (selectedItem != null)
          SelectedItemTag = Convert.ToInt32(selectedItem.Value);
        else
          SelectedIndex = 0;
      }
      finally
      {
        this.ResumeLayout();
      }
    }

    /// <summary>
    /// Returns the selected Item's Value, or the raw entry if it is not an Item, or null when
    /// nothing is selected.
    /// </summary>
    public object SelectedItemName
    {
      get
      {
        Item item = null;
        if ((SelectedIndex < 0) || (Items.Count == 0))
          return item;
        item = Items[SelectedIndex] as Item;
        return item == null ? Items[SelectedIndex] : item.Value;
      }
      set
      {
        // A null value clears the selection.
        if (value == null)
        {
          SelectedIndex = -1;
          return;
        }

        Item item;
        int index = 0;
        foreach (object obj in Items)
        {
          item = obj as Item;
          // An entry matches if its Value Equals the value, if both convert to equal strings, or
          // if it is the same reference. For example, 3 matches a Value of "3". The first match
          // wins, and no match sets the index to -1.
          if (((item != null) && ((value.Equals(item.Value)) ||
             ((String.Compare(Convert.ToString(value), Convert.ToString(item.Value)) == 0)))) ||
             (obj == value))
          {
            SelectedIndex = index;
            return;
          }
          index++;
        }

        SelectedIndex = -1;
      }
    }

    /// <summary>
    /// Works like SelectedItemName, but reads and matches on the Item's Tag.
    /// </summary>
    public object SelectedItemTag
    {
      get
      {
        Item item = null;
        if ((SelectedIndex < 0) || (Items.Count == 0))
          return item;
        item = Items[SelectedIndex] as Item;
        return item == null ? Items[SelectedIndex] : item.Tag;
      }
      set
      {
        if (value == null)
        {
          SelectedIndex = -1;
          return;
        }

        Item item;
        int index = 0;
        foreach (object obj in Items)
        {
          item = obj as Item;
          if (((item != null) && ((value.Equals(item.Tag)) ||
             ((String.Compare(Convert.ToString(value), Convert.ToString(item.Tag)) == 0)))) ||
             (obj == value))
          {
            SelectedIndex = index;
            return;
          }
          index++;
        }

        SelectedIndex = -1;
      }
    }
  }
}
