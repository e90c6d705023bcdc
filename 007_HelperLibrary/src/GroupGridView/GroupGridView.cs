/*
 * A DataGridView that fills itself from a DataTable and can group rows by one column. BindData can
 * rebuild the columns, hiding the group column and keeping its index. FillGrid then builds rows
 * from RowTemplate clones and inserts a header row whenever the group value changes. Cells are
 * coloured from sibling "<column>_Color" columns. When grouped, a Scroll handler freezes row 0 and
 * makes it mirror the group of the top visible row. Transparent mode paints the nearest opaque
 * ancestor's background behind the grid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace HelperLibrary.GroupGridView
{
    public class GroupGridView : DataGridView
    {
        private bool verticalAutoScroll = false;

        [DefaultValue(false)]
        public bool VerticalAutoScroll { get { return this.verticalAutoScroll; } set { this.verticalAutoScroll = value; } }

        private int? verticalAutoScrollInterval = null;

        public int? VerticalAutoScrollInterval { get { return verticalAutoScrollInterval; } set { verticalAutoScrollInterval = value; } }

        /// <summary>
        /// Index into Columns of the hidden group column, or null. FillGrid uses it only while it
        /// lies within the column range. The scroll code treats a value here as meaning that row 0
        /// is a frozen group header.
        /// </summary>
        private int? groupIndex = null;

        public int? GroupIndex { get { return groupIndex; } set { groupIndex = value; } }

        private bool enableTransparentGrid = false;

        [DefaultValue(false)]
        public bool EnableTransparentGrid 
        { 
            get { return enableTransparentGrid; }
            set 
            { 
                // The setter restyles the current columns at once. Columns added later are handled
                // in OnColumnAdded.
                enableTransparentGrid = value;

                if (enableTransparentGrid)
                    SetCellsTransparent(true);
                else
                    SetCellsTransparent(false);
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;

                // WS_EX_COMPOSITED makes Windows paint the window and its descendants bottom to
                // top with double buffering. It applies only when Windows Forms reads
                // CreateParams, such as at handle creation.
                if (enableTransparentGrid)
                    cp.ExStyle |= 0x02000000;  //WS_EX_COMPOSITED

                return cp;
            }
        }

        /// <summary>
        /// Hides the setter from callers and the designer. FillGrid, the scroll code and
        /// OnCellBeginEdit cast rows to GroupGridRow, so a plain row template would make those
        /// casts fail.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataGridViewRow RowTemplate { get { return base.RowTemplate; } }

        /// <summary>
        /// The nearest ancestor with a non-transparent BackColor or a BackgroundImage, and the
        /// control just below it on the path from this grid. OnParentChanged sets both.
        /// </summary>
        private Control firstNonTransBack;
        private Control prevControl;

        private DataTable dataSource = null;

        [Browsable(false)]
        public DataTable DataSource { get { if (dataSource == null) return null; return dataSource; } }

        public void BindData(DataTable dataSource, string groupMember)
        {
            if (dataSource == null)
            {
                this.dataSource = null;
                this.Rows.Clear();
                if (this.AutoGenerateColumns)
                    this.Columns.Clear();
            }
            else
            {
                this.dataSource = dataSource;
                if (this.AutoGenerateColumns)
                    SetupColumns(groupMember);
                FillGrid(groupMember);
            }
        }

        /// <summary>
        /// Component container created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private bool firstLoad = true;

        public GroupGridView()
        {
            InitializeComponent();
            // Every row is later cloned from this template and cast to GroupGridRow, so the
            // template must be set before any fill.
            base.RowTemplate = new GroupGridRow();

            base.RowHeadersVisible = false;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            firstNonTransBack = this.Parent;
            prevControl = this;
            // Climbs while the parent is transparent and has no background image, and stops at the
            // first opaque ancestor or at null.
            while (firstNonTransBack != null && firstNonTransBack.BackColor == Color.Transparent && firstNonTransBack.BackgroundImage == null)
            {
                prevControl = firstNonTransBack;
                firstNonTransBack = firstNonTransBack.Parent;
            }
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            // Group header rows cannot be edited. The cast relies on every row having come from
            // the GroupGridRow template.
            if (((GroupGridRow)Rows[e.RowIndex]).IsGroupRow)
            {
                e.Cancel = true;
                return;
            }
            base.OnCellBeginEdit(e);
        }

        private void GroupGridView_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                return;
            // Only vertical scrolling is handled. The handler detaches itself while it moves
            // FirstDisplayedScrollingRowIndex so those moves do not cause a nested call, and it
            // reattaches afterwards.
            this.Scroll -= GroupGridView_Scroll;
            // Leaving the top of a grouped grid freezes row 0, the first header. The first
            // scrolling row is set one past the new value because the frozen row holds the top
            // slot. Example: scrolling from 0 to 3 freezes row 0 and shows row 4 first.
            if (this.groupIndex.HasValue && e.OldValue == 0)
            {
                Rows[0].Frozen = true;
                FirstDisplayedScrollingRowIndex = e.NewValue + 1;
            }
            else
                HandlerScroll(e.OldValue, e.NewValue);
            this.Scroll += GroupGridView_Scroll;
        }

        protected override void PaintBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle gridBounds)
        {
            base.PaintBackground(graphics, clipBounds, gridBounds);
            if (enableTransparentGrid)
            {
                //Need to paint earlier background because this control is transparent.
                Control firstNonTransBack = this.Parent;
                Control prevControl = this;
                // The same climb as in OnParentChanged, redone at each paint. It needs some
                // ancestor with a non-transparent BackColor or a BackgroundImage.
                while (firstNonTransBack.BackColor == Color.Transparent && firstNonTransBack.BackgroundImage == null)
                {
                    prevControl = firstNonTransBack;
                    firstNonTransBack = firstNonTransBack.Parent;
                }

                // The ancestor's image is stretched into a bitmap of the ancestor's client size,
                // and the part under prevControl is copied to the grid's origin. Example: a
                // 400x300 ancestor holding the grid directly at (50,20) with size 200x100 copies
                // source (50,20,200,100) to (0,0,200,100).
                if (firstNonTransBack.BackgroundImage != null)
                {
                    //Paint same background image as Parent
                    Rectangle r = new Rectangle(prevControl.Location, prevControl.Size);
                    Rectangle drawingSize = new Rectangle(0, 0, r.Width, r.Height);

                    using (Bitmap lbmp = new Bitmap(firstNonTransBack.ClientRectangle.Width, firstNonTransBack.ClientRectangle.Height))
                    {
                        using (Graphics g1 = Graphics.FromImage(lbmp))
                        {
                            g1.DrawImage(firstNonTransBack.BackgroundImage, firstNonTransBack.ClientRectangle);
                        }

                        graphics.DrawImage(lbmp, drawingSize, r, GraphicsUnit.Pixel);
                    }
                }
                else
                {
                    //Paint same BackColor as Parent
                    Brush b = new SolidBrush(firstNonTransBack.BackColor);
                    // Otherwise the whole grid area is filled with the ancestor's BackColor.
                    Region reg = new Region(new Rectangle(0, 0, Width, Height));

                    graphics.FillRegion(b, reg);
                }
            }
        }


        /// <summary>
        /// Affects the headers and the default styles of the columns present now. Turning it off
        /// sets fixed values (white cells, SystemColors.Control headers) rather than restoring
        /// earlier ones.
        /// </summary>
        public void SetCellsTransparent(bool setTransparency)
        {
            if (setTransparency)
            {
                this.DoubleBuffered = true; // double buffering to prevent flicker
                this.EnableHeadersVisualStyles = false;
                this.ColumnHeadersDefaultCellStyle.BackColor = Color.Transparent;
                this.RowHeadersDefaultCellStyle.BackColor = Color.Transparent;
                foreach (DataGridViewColumn row in this.Columns)
                {
                    row.DefaultCellStyle.BackColor = Color.Transparent;
                    row.DefaultCellStyle.SelectionBackColor = Color.Transparent;
                }
            }
            else
            {
                this.DoubleBuffered = false;
                this.EnableHeadersVisualStyles = true;
                this.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
                this.RowHeadersDefaultCellStyle.BackColor = SystemColors.Control;
                foreach (DataGridViewColumn row in this.Columns)
                {
                    row.DefaultCellStyle.BackColor = Color.White;
                    row.DefaultCellStyle.SelectionBackColor = Color.White;
                }
            }
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            // Every column is restyled, not only the added one, while transparency is on.
            if (enableTransparentGrid)
                foreach (DataGridViewColumn row in this.Columns)
                {
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.Transparent;
                    row.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Transparent;
                }
        }

        #region Helper Methods

        /// <summary>
        /// Keeps frozen row 0 showing the group of the row at newValue, and scrolls forward on
        /// downward moves. newValue is first pulled to the actual first displayed row. Scrolling
        /// down, it may not pass that row. Scrolling up, it is raised to that row unless the old
        /// value already was that row.
        /// </summary>
        private void HandlerScroll(int oldValue, int newValue)
        {
            GroupGridRow rowOld, rowNew;
            if (newValue > oldValue)
            {
                if (newValue > this.FirstDisplayedScrollingRowIndex)
                    newValue = this.FirstDisplayedScrollingRowIndex;
            }
            else
            {
                if (newValue < this.FirstDisplayedScrollingRowIndex && oldValue != this.FirstDisplayedScrollingRowIndex)
                    newValue = this.FirstDisplayedScrollingRowIndex;
            }
            // The grid needs at least one row. rowOld is the sticky header, and rowNew is the row
            // whose group it should show.
            rowOld = Rows[0] as GroupGridRow;
            rowNew = Rows[newValue] as GroupGridRow;
            if (this.groupIndex.HasValue && !Rows[0].Frozen)
                Rows[0].Frozen = true;
            // Only a change of group rewrites row 0's name and colours and repaints it. Example:
            // with row 0 as header 'A', rows 1-3 in 'A', row 4 as header 'B' and row 5 in 'B',
            // reaching 5 copies 'B' and row 5's colours into row 0.
            if (rowOld.GroupName != rowNew.GroupName)
            {
                rowOld.GroupName = rowNew.GroupName;
                rowOld.BackColor = rowNew.BackColor;
                rowOld.ForeColor = rowNew.ForeColor;
                InvalidateRow(rowOld.Index);
            }
            // Only downward moves reposition the grid. With grouping, the target moves one past
            // the frozen row.
            if (oldValue < newValue)
            {
                if (!this.groupIndex.HasValue)
                    FirstDisplayedScrollingRowIndex = newValue;
                else
                    FirstDisplayedScrollingRowIndex = newValue + 1;
            }
            Refresh();
        }

        /// <summary>
        /// Scrolls so theRow is at the top and updates the sticky header. Does nothing before a
        /// table is bound.
        /// </summary>
        public void ScrollToRow(int theRow)
        {
            if (DataSource != null)
            {
                // An index past the last row falls back to the first scrollable row: 1 when row 0
                // is frozen, otherwise 0. Example: theRow 50 with 20 rows and a frozen header
                // gives 1.
                if (Rows.Count <= theRow)
                    if (Rows[0].Frozen)
                        theRow = 1;
                    else
                        theRow = 0;
                //Unregister Scrolled Event to use the Scroll method
                this.Scroll -= GroupGridView_Scroll;
                int oldVal = FirstDisplayedScrollingRowIndex;
                FirstDisplayedScrollingRowIndex = theRow;
                // The grid may put another row at the top, for example near the end of the list.
                // If that row is a group header other than row 0, the row before it is shown
                // instead.
                if (FirstDisplayedScrollingRowIndex != theRow && (Rows[FirstDisplayedScrollingRowIndex] as GroupGridRow).IsGroupRow && FirstDisplayedScrollingRowIndex > 0)
                    FirstDisplayedScrollingRowIndex -= 1;
                // Passes the requested row, not the row actually shown. HandlerScroll may clamp it
                // to FirstDisplayedScrollingRowIndex.
                HandlerScroll(oldVal, theRow);
                this.Scroll += GroupGridView_Scroll;
            }
        }

        /// <summary>
        /// Columns come from the table only when it has at least one row. The group column is
        /// hidden and its index kept; each bind finds it again in the new columns.
        /// </summary>
        private void SetupColumns(string groupMember)
        {
            this.Columns.Clear();
            // groupIndex is reset before the early returns, so a missing or empty table also drops
            // grouping.
            groupIndex = null;
            if (dataSource == null) return;
            if (dataSource.Rows.Count <= 0) return;
            // Setup GridColumns
            foreach (DataColumn dc in dataSource.Columns)
            {
                int index;
                var col = this.Columns[dc.ColumnName];
                if (col == null)
                    index = Columns.Add(dc.ColumnName, dc.ColumnName);
                else
                    index = col.Index;
                // Programmatic sort mode keeps header clicks from sorting rows on their own.
                Columns[index].SortMode = DataGridViewColumnSortMode.Programmatic;
                // Only the first column whose name matches groupMember, ignoring case, becomes the
                // group column.
                if (!groupIndex.HasValue && !String.IsNullOrEmpty(groupMember) && groupMember.Equals(dc.ColumnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    Columns[index].Visible = false;
                    groupIndex = index;
                }
            }
        }

        /// <summary>
        /// Rebuilds every row from dataSource. Rows are gathered in a list and added in one
        /// AddRange call while layout is suspended. The early returns inside try still reach
        /// finally, so ResumeLayout runs.
        /// </summary>
        private void FillGrid(string groupMember)
        {
            GroupGridRow row;
            // Setup Rows
            System.Collections.Generic.List<DataGridViewRow> rows = new System.Collections.Generic.List<DataGridViewRow>();

            //Increase speed drastically
            this.SuspendLayout();

            try
            {
                Rows.Clear();
                if (dataSource == null)
                    return;
                if (dataSource.Rows.Count <= 0)
                    return;
                int colIndex;
                DataGridViewCell cell;
                string sUTMColumnName;
                Color oUTMCellColor;

                // Ungrouped: one row for each DataRow, with a text cell for each grid column. Each
                // column is matched to a table column by DataPropertyName, or by Name when
                // DataPropertyName is empty.
                if (String.IsNullOrEmpty(groupMember))
                {
                    foreach (DataRow dr in dataSource.Rows)
                    {
                        row = (GroupGridRow)RowTemplate.Clone();
                        row.Tag = dr;

                        foreach (DataGridViewColumn dgvc in Columns)
                        {
                            cell = new DataGridViewTextBoxCell();
                            colIndex = dr.Table.Columns.IndexOf(!String.IsNullOrEmpty(dgvc.DataPropertyName) ? dgvc.DataPropertyName : dgvc.Name);
                            cell.Value = dr[colIndex].ToString();
                            oUTMCellColor = Color.White;
                            // A "<column>_Color" table column sets the cell background, and white
                            // becomes transparent in transparent mode. Lookup or parse errors are
                            // written to Trace, and the cell keeps its default style.
                            try
                            {
                                sUTMColumnName = String.Format("{0}_Color", dgvc.Name);
                                colIndex = dr.Table.Columns.IndexOf(sUTMColumnName);
                                if (colIndex >= 0 && dr[colIndex] != null)
                                {
                                    oUTMCellColor = ExtendedGraphics.ParseColor(dr[colIndex].ToString(), Color.White);
                                    if (oUTMCellColor == Color.White && enableTransparentGrid)
                                        cell.Style.BackColor = Color.Transparent;
                                    else
                                        cell.Style.BackColor = oUTMCellColor;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
                            }
                            row.Cells.Add(cell);
                        }
                        rows.Add(row);
                    }
                }
                else
                {
                    // The Scroll handler is attached once, on the first grouped fill, so later
                    // binds do not attach it again.
                    if (firstLoad)
                    {
                        this.Scroll += GroupGridView_Scroll;
                        firstLoad = false;
                    }
                    // groupName and the colours carry over from one row to the next, so each
                    // DataRow is compared only with the previous group. A value that reappears
                    // after a different one starts a second header with the same name.
                    string groupName = null;
                    Color oGroupRowColor = Color.Blue;
                    Color oGroupRowFontColor = Color.Black;
                    string val = null;
                    foreach (DataRow dr in dataSource.Rows)
                    {
                        val = String.Empty;
                        row = (GroupGridRow)RowTemplate.Clone();
                        row.Tag = dr;
                        // The group value comes from the table column behind the hidden grid
                        // column, and an empty value becomes the "Ungrouped" group. Without a
                        // usable groupIndex, val stays empty and rows are added with no headers.
                        if (this.groupIndex.HasValue && groupIndex.Value >= 0 && groupIndex.Value < Columns.Count)
                        {
                            val = (dr[!String.IsNullOrEmpty(Columns[groupIndex.Value].DataPropertyName) ? Columns[groupIndex.Value].DataPropertyName : Columns[groupIndex.Value].Name]).ToString();
                            if (String.IsNullOrEmpty(val)) { val = "Ungrouped"; oGroupRowColor = Color.Blue; oGroupRowFontColor = Color.Black; };
                        }
                        // Same group as the previous row, ignoring case: the row takes the group's
                        // name and colours.
                        if (!String.IsNullOrEmpty(groupName) && groupName.Equals(val, StringComparison.InvariantCultureIgnoreCase))
                        {
                            row.GroupName = groupName;
                            row.BackColor = oGroupRowColor;
                            row.ForeColor = oGroupRowFontColor;
                        }
                        else if (!String.IsNullOrEmpty(val))
                        {
                            // A new group starts with a blue background and black text. Optional
                            // "_Color" and "_ForeColor" columns for the group column override
                            // these, and white becomes transparent in transparent mode.
                            groupName = val;
                            oGroupRowColor = Color.Blue;
                            oGroupRowFontColor = Color.Black;
                            try
                            {
                                sUTMColumnName = String.Format("{0}_Color", Columns[groupIndex.Value].Name);
                                colIndex = dr.Table.Columns.IndexOf(sUTMColumnName);
                                if (colIndex >= 0 && dr[colIndex] != null)
                                {
                                    Color oUTMColor = ExtendedGraphics.ParseColor(dr[colIndex].ToString(), oGroupRowColor);
                                    if (oUTMColor == Color.White && enableTransparentGrid)
                                        row.BackColor = Color.Transparent;
                                    else
                                        row.BackColor = oUTMColor;
                                    oGroupRowColor = row.BackColor;
                                }
                                sUTMColumnName = String.Format("{0}_ForeColor", Columns[groupIndex.Value].Name);
                                colIndex = dr.Table.Columns.IndexOf(sUTMColumnName);
                                if (colIndex >= 0 && dr[colIndex] != null)
                                {
                                    row.ForeColor = ExtendedGraphics.ParseColor(dr[colIndex].ToString(), oGroupRowFontColor);
                                    oGroupRowFontColor = row.ForeColor;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
                            }
                            // The header row's cells are created from the group value. The
                            // DataRow's own values go into a fresh row that follows it with a
                            // transparent background.
                            row.GroupName = groupName;
                            row.IsGroupRow = true;
                            row.CreateCells(this, val);
                            rows.Add(row);
                            row = (GroupGridRow)RowTemplate.Clone();
                            row.Tag = dr;
                            row.GroupName = groupName;
                            row.BackColor = Color.Transparent;
                            row.ForeColor = oGroupRowFontColor;
                        }
                        // Grid columns with no matching table column are skipped, so such a row
                        // has fewer cells than the grid has columns.
                        foreach (DataGridViewColumn dgvc in Columns)
                        {
                            colIndex = dr.Table.Columns.IndexOf(!String.IsNullOrEmpty(dgvc.DataPropertyName) ? dgvc.DataPropertyName : dgvc.Name);
                            if (colIndex >= 0)
                            {
                                cell = new DataGridViewTextBoxCell();
                                cell.Value = dr[colIndex].ToString();
                                oUTMCellColor = Color.White;
                                try
                                {
                                    sUTMColumnName = String.Format("{0}_Color", dgvc.Name);
                                    colIndex = dr.Table.Columns.IndexOf(sUTMColumnName);
                                    if (colIndex >= 0 && dr[colIndex] != null)
                                    {
                                        oUTMCellColor = ExtendedGraphics.ParseColor(dr[colIndex].ToString(), Color.White);
                                        // Comparing ToArgb values treats any colour with white's
                                        // ARGB as white, whether or not it is the named
                                        // Color.White.
                                        if (oUTMCellColor.ToArgb() == Color.White.ToArgb() && enableTransparentGrid)
                                            cell.Style.BackColor = Color.Transparent;
                                        else
                                            cell.Style.BackColor = oUTMCellColor;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
                                }
                                row.Cells.Add(cell);
                            }
                        }
                        rows.Add(row);
                    }
                }
                if (rows.Count > 0)
                    Rows.AddRange(rows.ToArray());
            }
            finally
            {
                this.ResumeLayout();
                rows.Clear();
                rows = null;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
