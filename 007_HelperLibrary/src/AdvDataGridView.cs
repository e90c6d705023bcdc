/*
 * Extends the WinForms DataGridView with cycling row colours, self-painted column headers, CSV
 * export, paged printing and two ways of sorting. Unbound grids with a ColumnIDCaption sort
 * through AdvDataGridViewComparer and carry cell state across the sort by row id; other grids sort
 * through TwoColumnComparer, driven by a click history held in ColumnSortingList. Printing takes
 * two passes that share the rowPos, subPagePos and pageNo fields: DoPrintCalculations lays out
 * columns and simulates pagination to count pages, then PrintDoc_PrintPage renders with the same
 * counters, so those fields must be reset between passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using HelperLibrary.TreeList;

namespace HelperLibrary
{
    /// <summary>
    /// GetRowId supplies the row id for IDataGridViewRowId by reading the column at
    /// columnIDCaptionIndex, an index that each left header click refreshes.
    /// </summary>
    public class AdvDataGridView : DataGridView, IDataGridViewRowId<Object>
    {

		#region fields

		/// <summary>
		/// Colours cycled by row index as the background of cells whose style still uses the
		/// default window colour. An empty list turns the cycling off, both on screen and in print.
		/// </summary>
		private ArrayList<Color> rowsColorsCollection;
        /// <summary>
        /// Snapshot taken during a header click: each row's id paired with its cells, sorted so
        /// that it can be searched by id after the grid has been reordered.
        /// </summary>
        private MapArrayList<Object, ArrayList<DataGridViewCell>> oldCells;

        private String columnIDCaption;
        /// <summary>
        /// Index of the ColumnIDCaption column. Each left header click refreshes it, and -1 makes
        /// GetRowId return null.
        /// </summary>
        private Int32 columnIDCaptionIndex;

        /// <summary>
        /// Strategy that copies cell state from the snapshot back into the rows after an id-based
        /// sort. Setting it to null turns that path off.
        /// </summary>
        private ICopyDataGridViewCell copyDataGridViewCell;

        /// <summary>
        /// Reused across header clicks so that a second click on the same column can flip its Order
        /// instead of starting over.
        /// </summary>
        private AdvDataGridViewComparer rowComparer;
        /// <summary>
        /// Column last passed to Sort. It overrides base.SortedColumn, so it also reports sorts
        /// done with a custom comparer.
        /// </summary>
        private DataGridViewColumn sortedColumn;
        /// <summary>
        /// Sort order set by this class. While it is None, the SortOrder property falls back to the
        /// base grid's value.
        /// </summary>
        private SortOrder _sortOrder;
        /// <summary>
        /// Set just before a sort whose direction has already been decided (a header-click toggle
        /// or RefreshSort), so that Sort keeps rowComparer.Order instead of taking the direction
        /// passed in. Sort clears it again.
        /// </summary>
        private bool sortOrderHandled;

        // these private fields are needed for column sorting in the code adapter list
        private bool _sortFromColumnClick = false;
        /// <summary>
        /// Click history shared through ColumnSortingList. Entries from several grids can live in
        /// it and are told apart by GridName.
        /// </summary>
        private List<ColumnSorting> _columnSortingList;

        /// <summary>
        /// Name of the primary column of the two-level history sort. It stays empty until a column
        /// has been sorted or the history seeds it.
        /// </summary>
        private string _previousSortColumHistory1 = string.Empty;
        /// <summary>
        /// Name of the tie-break column. It receives the old primary name when a different column
        /// is clicked.
        /// </summary>
        private string _previousSortColumHistory2 = string.Empty;

        /// <summary>
        /// When true, EventCellPainting draws the header cells itself and PrintHeaderColumn prints
        /// the same background. When false, the screen keeps the base header look and print uses
        /// plain light gray.
        /// </summary>
        private bool useGradientHeaders = true;

        // Colors
        Color gradientTextColor = Color.FromArgb(21, 66, 139);
        Color gradientBackColor = Color.FromArgb(215, 222, 235);

        /// <summary>
        /// Raised when a method fails completely and throws an exception. Use this event to catch unknown/unexpected errors.
        /// </summary>
        public event EventHandler<EventArgs<Exception>> Error;

        ////////////////////////////////////////////////////////////////////////////////
        // Properties, data, etc

        /// <summary>
        /// General string formatitng rules for printing both the header and cell text.
        /// </summary>
        protected StringFormat strFormat;
        /// <summary>
        /// String formatting rules for printing the header.
        /// </summary>
        protected StringFormat strHeaderFormat;
        /// <summary>
        /// String formatting rules for printing DataGridViewComboBoxCells.
        /// </summary>
        protected StringFormat strFormatComboBox;

        /// <summary>
        /// Template button used for printing DataGridViewButtonColumns.
        /// </summary>
        private Button cellButton;
        /// <summary>
        /// Used for printing DataGridViewCheckBoxCells.
        /// </summary>
        private CheckBox cellCheckBox;
        /// <summary>
        /// Used for printing DataGridViewComboBoxCells.
        /// </summary>
        private ComboBox cellComboBox;

        /// <summary>
        /// The cell which was clicked last.
        /// </summary>
        private DataGridViewCellEventArgs LastOnCellClickArgs = new DataGridViewCellEventArgs(-1, -1);

		/// <summary>
		/// Used for printing, this keeps track of the total width
		/// of all the columns. Populated in 'CalculateTotals'.
		/// </summary>
		private int totalWidth;		
        /// <summary>
        /// Total number of pages which will be printed.
        /// </summary>
        protected int totalPages = 1;
		/// <summary>
		/// Total number of sub pages that will be
		/// printed due to the dgv being in page
		/// columns.
		/// </summary>
		protected int totalSubPages;
		
        /// <summary>
        /// Current row position to print.
        /// </summary>
        private int rowPos;
        /// <summary>
        /// When multiple horizontal pages are required, this
        /// is the left-to-right position to print.
        /// </summary>
        private int subPagePos, pageNo;
        /// <summary>
        /// Byte flag indicating if a page break will occur soon.
        /// </summary>
        private bool newPage;
		/// <summary>
		/// Current height of the row being printed. This is the row that
		/// contains the lagest row height and not necessarily the row being
		/// printed.
		/// </summary>
		private int cellHeight;
        /// <summary>
        /// Current height of the header being printed.
        /// </summary>
        private int headerHeight;

        /// <summary>
        /// Collection containing the columns being printed and their information.
        /// </summary>
        private ArrayList<PrintDGVColumnInfo> printOrderedColumns = new ArrayList<PrintDGVColumnInfo>();
        /// <summary>
        /// Collection containing the columns which will be printed.
        /// </summary>
        private List<string> printColumns = new List<string>();
        /// <summary>
        /// Collection containing the rows being printed and their information.
        /// </summary>
        private ArrayList<PrintDGVRowInfo> printRows = new ArrayList<PrintDGVRowInfo>();

        private bool printFooter = true;
        private String printTitle = String.Empty;
        private Boolean printAllRows = true;

        /// <summary>
        /// One PrintDocument is kept for the control's lifetime. Its BeginPrint and PrintPage
        /// handlers are attached on each Print call and detached afterwards, so handlers do not
        /// pile up across calls.
        /// </summary>
        private PrintDocument printDocument = new PrintDocument();

        private PrintPageOrientation pageOrientation;
        private Boolean printWithDisplayedRowHeight;
        private Boolean fitToPageWidth;

        /// <summary>
        /// Masks built from ContentAlignment flags, so that HAlignWithin and VAlignWithin can test
        /// a whole column or row of the nine alignments with one AND. For example, MiddleRight
        /// &amp; anyRight is non-zero.
        /// </summary>
        private static ContentAlignment anyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
        private static ContentAlignment anyBottom = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
        private static ContentAlignment anyCenter = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
		private static ContentAlignment anyMiddle = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;

		#endregion

        /// <summary>
        /// The CellPainting handler runs from inside base.OnCellPainting, so it sees the cell style
        /// after the OnCellPainting override below has applied the row colours. A white GridColor
        /// makes grid lines blend into a white background.
        /// </summary>
        public AdvDataGridView()
            : base()
        {
            ColumnHeadersHeight = 28;
            rowsColorsCollection = new ArrayList<Color>();
            columnIDCaption = null;
            CopyDataGridViewCell = new CopyDataGridViewCellClass();

            CellPainting += new DataGridViewCellPaintingEventHandler(EventCellPainting);
            GridColor = Color.FromArgb(255, 255, 255);
        }

        /// <summary>
        /// Re-declared only to attach a DefaultValue of 28, matching the constructor, so that the
        /// designer does not serialize that value. Get and set pass straight through to the base.
        /// </summary>
        [DefaultValue(28)]
        public new int ColumnHeadersHeight
        {
            set
            {
                base.ColumnHeadersHeight = value;
            }
            get
            {
                return base.ColumnHeadersHeight;
            }
        }



        /// <summary>
        /// A null copier disables the cell-copy step in OnColumnHeaderMouseClick, and the click
        /// then falls through to the normal sort.
        /// </summary>
        public ICopyDataGridViewCell CopyDataGridViewCell
        {
            set { copyDataGridViewCell = value; }
            get { return copyDataGridViewCell; }
        }

        /// <summary>
        /// Name of the column whose values identify rows. It is looked up by name at each header
        /// click, and a non-empty value also sends unbound grids down the AdvDataGridViewComparer
        /// path in Sort.
        /// </summary>
        public String ColumnIDCaption
        {
            set { columnIDCaption = value; }
            get { return columnIDCaption; }
        }

        /// <summary>
        /// The list is returned live, so adding or removing colours changes the painting from the
        /// next repaint. Nothing here forces an Invalidate.
        /// </summary>
        public ArrayList<Color> RowsColorsCollection
        {
            get
            {
                return rowsColorsCollection;
            }
        }

        /// <summary>
        /// Applies row colours before the base raises CellPainting. A cell's back colour is
        /// replaced only while it is still the named system colour Window, and the selection colour
        /// only while it is the named colour Transparent, so explicit styles win. The colour index
        /// is the row index modulo the list size: with three colours, row 7 gets colour 7 % 3 = 1.
        /// Header cells (RowIndex -1) are skipped.
        /// </summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (rowsColorsCollection.Count > 0 && e.RowIndex >= 0)
            {
                Int32 color;
                if (e.CellStyle.BackColor.Name == "Window")
                {
                    color = e.RowIndex % rowsColorsCollection.Count;
                    // The colour is compared before it is assigned, so an unchanged colour is not
                    // written back to the style on every paint.
                    if (e.CellStyle.BackColor != rowsColorsCollection[color])
                    {
                        e.CellStyle.BackColor = rowsColorsCollection[color];
                    }
                }
                if (e.CellStyle.SelectionBackColor.Name == "Transparent")
                {
                    color = e.RowIndex % rowsColorsCollection.Count;
                    if (e.CellStyle.SelectionBackColor != rowsColorsCollection[color])
                    {
                        e.CellStyle.SelectionBackColor = rowsColorsCollection[color];
                    }
                }
            }
            base.OnCellPainting(e);
        }

        /// <summary>
        /// Handles left clicks only, and only when header clicks do not select columns. With a
        /// resolvable ID column, a copier and data, the cells of each row are snapshotted by id,
        /// the base click sorts through the Sort override, and cell state is copied back by id.
        /// Otherwise the click is flagged as coming from a header, so that Sort records it in the
        /// history.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left
                && SelectionMode != DataGridViewSelectionMode.FullColumnSelect
                && SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
            {
                // The ID column index is resolved again on every click, because columns may have
                // been added, removed or renamed since the last click.
                if (ColumnIDCaption != null && Columns.Contains(ColumnIDCaption))
                {
                    columnIDCaptionIndex = Columns[ColumnIDCaption].Index;
                }
                else
                {
                    columnIDCaptionIndex = -1;
                }
                if (CopyDataGridViewCell != null && columnIDCaptionIndex >= 0 && Rows.Count > 0 && Columns.Count > 0)
                {
                    oldCells = new MapArrayList<Object, ArrayList<DataGridViewCell>>();
                    Int32 tmp, iCell;
                    ListSortDirection order;

                    foreach (DataGridViewRow row in Rows)
                    {
                        // Each row becomes one map item: the key comes from GetRowId, and the
                        // value is the row's cells in column order, the same order the copy loop
                        // below walks again.
                        tmp = oldCells.Add(new MapItem<Object, ArrayList<DataGridViewCell>>(GetRowId(row), new ArrayList<DataGridViewCell>()));
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            oldCells[tmp].Value.Add(cell);
                        }
                    }

                    // Sorting the snapshot by key is what lets the BinarySearch calls below find
                    // each row by its id.
                    oldCells.Sort();

                    // A new comparer starts in the grid's current order. An existing one flips
                    // when the same column is clicked again (Ascending becomes Descending and
                    // back), and otherwise moves to the new column with the current order.
                    order = SortOrder == SortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                    if (rowComparer == null)
                    {
                        rowComparer = new AdvDataGridViewComparer(e.ColumnIndex, order);
                    }
                    else
                    {
                        if (rowComparer.Col == e.ColumnIndex)
                        {
                            rowComparer.Order = (rowComparer.Order == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);
                        }
                        else
                        {
                            rowComparer.Col = e.ColumnIndex;
                            rowComparer.Order = order;
                        }
                    }


                    // Tells Sort to keep rowComparer.Order as set above, instead of overwriting it
                    // with the direction that the base click passes in.
                    sortOrderHandled = true;
                    base.OnColumnHeaderMouseClick(e);

                    foreach (DataGridViewRow gridRow in Rows)
                    {
                        // A negative result means the snapshot has no entry for this id, and the
                        // row is left as it is.
                        tmp = oldCells.BinarySearch(GetRowId(gridRow));
                        if (tmp >= 0)
                        {
                            // Cells are matched by position, so the snapshot row needs at least as
                            // many cells as the grid row. This holds while the set of columns is
                            // unchanged between snapshot and copy.
                            iCell = -1;
                            foreach (DataGridViewCell gridCell in gridRow.Cells)
                            {
                                iCell++;
                                CopyDataGridViewCell.Copy(oldCells[tmp].Value[iCell], gridCell);
                            }
                        }
                    }
                    // Refreshes the cell being edited so that it shows the copied value. The
                    // return skips the second base call below.
                    RefreshEdit();
                    return;
                }
            }
            // Marks the sort as started by the user. Sort reads this flag to push the clicked
            // column into the history, then clears it.
            _sortFromColumnClick = true;
            base.OnColumnHeaderMouseClick(e);
        }

        /// <summary>
        /// For combo box cells, sends F4 so that the drop-down opens on the first click. A second
        /// click on the same combo cell sends nothing, because LastOnCellClickArgs still holds its
        /// coordinates. Header and row-header clicks fail the range check and only update
        /// LastOnCellClickArgs.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);

            if(e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count &&
                e.RowIndex >= 0 && e.RowIndex < Rows.Count && 
                Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
            {
                if (e.ColumnIndex != LastOnCellClickArgs.ColumnIndex ||
                    e.RowIndex != LastOnCellClickArgs.RowIndex)
                {
                    SendKeys.Send("{F4}");
                }
            }

            // Stored for every click, including those outside the cell range, so that moving to
            // another cell and back to the same combo opens it again.
            LastOnCellClickArgs = e;
        }

        /// <summary>
        /// Re-applies the last sort, for example after the rows were reloaded. If the stored column
        /// object is no longer in Columns, a column with the same name takes its place; without
        /// one, no sort happens. sortOrderHandled keeps the direction that rowComparer already
        /// holds on the comparer path.
        /// </summary>
        public void RefreshSort()
        {
            if (SortedColumn != null)
            {
                if (Columns.IndexOf(SortedColumn) < 0)
                {
                    if (Columns.Contains(SortedColumn.Name))
                    {
                        sortedColumn = Columns[SortedColumn.Name];
                    }
                    else
                    {
                        return;
                    }
                }
                sortOrderHandled = true;
                this.Sort(SortedColumn, SortOrder == SortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }
        }

        /// <summary>
        /// Hides the base property so that a sort done with a custom comparer, which the base grid
        /// does not track as a column sort, still reports its column.
        /// </summary>
        public new DataGridViewColumn SortedColumn
        {
            get
            {
                if (sortedColumn != null)
                {
                    return sortedColumn;
                }
                else
                {
                    return base.SortedColumn;
                }
            }
        }

        /// <summary>
        /// Once this class has set an order, it keeps reporting that order. The base order is seen
        /// only before the first custom sort.
        /// </summary>
        public new SortOrder SortOrder
        {
            get
            {
                if (_sortOrder != SortOrder.None)
                {
                    return _sortOrder;
                }
                else
                {
                    return base.SortOrder;
                }
            }
        }

        /// <summary>
        /// Takes one of two paths. An unbound grid with a ColumnIDCaption sorts through
        /// AdvDataGridViewComparer and skips the sort when the rows are already in order. Any other
        /// grid, bound ones included, uses TwoColumnComparer with a primary and a tie-break column
        /// from the click history. _sortFromColumnClick decides whether the history is updated (a
        /// click) or only replayed (a programmatic call such as RefreshSort).
        /// </summary>
        public override void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
        {
            // Captured before sortedColumn changes, so that the comparer path can tell whether
            // anything differs from the last sort.
            var prevSortOrder = SortOrder;
            var prevSortColumn = SortedColumn;
            sortedColumn = dataGridViewColumn;
            if (dataGridViewColumn != null && dataGridViewColumn.Index >= 0 && DataSource == null && !string.IsNullOrEmpty(ColumnIDCaption))
            {
                if (rowComparer == null)
                {
                    rowComparer = new AdvDataGridViewComparer(dataGridViewColumn.Index, direction);
                }
                // A programmatic Sort takes the caller's direction. A header click or RefreshSort
                // has already set rowComparer.Order and only consumes the flag here.
                if (!sortOrderHandled)
                {
                    rowComparer.Order = direction;
                }
                else
                {
                    sortOrderHandled = false;
                }

                _sortOrder = (rowComparer.Order == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending);

                // Example: an Ascending sort on the same column, with rows already ascending,
                // gives the same order, the same column and a passing CheckSortDirection, so only
                // a repaint happens. Any change of order or column, or a single pair out of order,
                // runs the real sort.
                if (prevSortOrder != _sortOrder
                    || prevSortColumn != sortedColumn
                    || !CheckSortDirection(rowComparer))
                {
                    this.Sort(rowComparer);
                }
                else
                {
                    this.Invalidate();
                }
            }
            else
            {
                try
                {
                    // Starts as an empty list, so the click branch below can call Exists on it
                    // even when this grid has no history entries.
                    List<ColumnSorting> ourColumnSortings = new List<ColumnSorting>();

                    if (_columnSortingList != null && _columnSortingList.Count > 0)
                    {
                        // Only entries for this grid count, matched by grid name. They are ordered
                        // newest click first, so the first two give the primary and the tie-break
                        // column.
                        ourColumnSortings = _columnSortingList.Where(c => c.GridName ==
                                dataGridViewColumn.DataGridView.Name).ToList();

                        if (ourColumnSortings != null && ourColumnSortings.Count > 0)
                        {
                            ourColumnSortings = ourColumnSortings.OrderByDescending(c => c.TimeClicked).ToList();
                            // History is seeded only while these fields are empty. After that,
                            // they change only through the click branch below.
                            if (string.IsNullOrEmpty(_previousSortColumHistory1))
                            {
                                // we have sorted with this list so we can already populate the previous sort
                                _previousSortColumHistory1 = ourColumnSortings.First().ColumnName;
                            }

                            if (string.IsNullOrEmpty(_previousSortColumHistory2) &&
                                ourColumnSortings.Count > 1)
                            {
                                // we have sorted with this list so we can already populate the previous sort
                                _previousSortColumHistory2 = ourColumnSortings.ElementAt(1).ColumnName;
                            }
                        }
                    }
                    // A programmatic sort replays the history instead of using the column passed
                    // in. With two history columns, the primary keeps _sortOrder (or its stored
                    // direction when that is None) and the tie-break uses its stored direction.
                    // With one, that column serves both levels. With none, the passed column and
                    // direction are used.
                    if (!_sortFromColumnClick)
                    {
                        // set the sort order to the second column in the list
                        if (!string.IsNullOrEmpty(_previousSortColumHistory1) &&
                            !string.IsNullOrEmpty(_previousSortColumHistory2))
                        {
                            var sort2 = GetSortOrderFromHistory(_previousSortColumHistory2);

                            if (_sortOrder == SortOrder.None)
                            {
                                _sortOrder = GetSortOrderFromHistory(_previousSortColumHistory1);
                            }

                            // The tie-break direction comes from the history, while the primary
                            // direction may come from _sortOrder, so the two directions can
                            // differ.
                            var tc = new TwoColumnComparer(_previousSortColumHistory1, _sortOrder,
                                _previousSortColumHistory2, sort2);

                            Sort(tc);

                        }
                        else if (!string.IsNullOrEmpty(_previousSortColumHistory1))
                        {
                            var sortOrder = GetSortOrderFromHistory(_previousSortColumHistory1);

                            // just sort by the column name
                            var tc = new TwoColumnComparer(_previousSortColumHistory1, sortOrder, 
                                _previousSortColumHistory1, sortOrder);

                            Sort(tc);
                        }
                        else
                        {
                            Sort(new TwoColumnComparer(dataGridViewColumn.Name,
                                ToSortOrder(direction), dataGridViewColumn.Name, ToSortOrder(direction)));
                        }
                    }
                    else
                    {
                        // set the sort order to the first column in the list

                        // we don't want HBLabel, so we set the SortColumnName to 
                        // the mapped column name.
                        var ourColumnSorting = new ColumnSorting
                        {
                            ColumnIndex = dataGridViewColumn.Index,
                            ColumnName = dataGridViewColumn.Name,
                            Direction = direction,
                            TimeClicked = DateTime.Now,
                            GridName = dataGridViewColumn.DataGridView.Name
                        };

                        // Reads a MappedColumnName property from the column's Tag through
                        // reflection, so any Tag type exposing that property works. Its value is
                        // stored in the history entry.
                        PropertyInfo colTagProperty = null;

                        if (dataGridViewColumn.Tag != null)
                        {
                            colTagProperty = dataGridViewColumn.Tag
                            .GetType().GetProperty("MappedColumnName");
                        }

                        // if for the cashier gridview listing where the Tag is set to the ColumnViewType property
                        if ((PropertyInfo)null == colTagProperty && Application.ProductName.Contains("iosk"))
                        {
                            // When the Tag has no such property and the product name contains the
                            // given text, the click sorts by this column alone and returns without
                            // recording any history.
                            Sort(new TwoColumnComparer(dataGridViewColumn.Name,
                                ToSortOrder(direction), dataGridViewColumn.Name, ToSortOrder(direction)));
                            return;
                        }

                        ourColumnSorting.MappedColumnName = (string)colTagProperty.GetValue
                            (dataGridViewColumn.Tag, null);

                        // A column already in the history flips its stored direction when it is
                        // clicked again with the same direction, so repeated clicks toggle. Both
                        // the filtered entry and the entry found in the full list get the new
                        // direction and click time.
                        if (ourColumnSortings.Exists(c => c.ColumnName == ourColumnSorting.ColumnName))
                        {
                            // update to the new time and direction

                            var colSorting = ourColumnSortings.Find(c => c.ColumnName == ourColumnSorting.ColumnName);

                            if (colSorting.Direction == direction)
                            {
                                direction = direction == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                            }
                            colSorting.Direction = direction;
                            colSorting.TimeClicked = DateTime.Now;
                            var bigList = _columnSortingList.Find(c => c.ColumnName == ourColumnSorting.ColumnName);
                            bigList.Direction = direction;
                            bigList.TimeClicked = DateTime.Now;
                        }
                        else
                        {
                            // First click on this column: the new entry carries the direction
                            // passed in.
                            _columnSortingList.Add(ourColumnSorting);
                        }
                        // With no history yet, the clicked column becomes the primary column and
                        // the only sort key.
                        if (string.IsNullOrEmpty(_previousSortColumHistory1))
                        {
                            _sortOrder = ToSortOrder(direction);
                            Sort(new TwoColumnComparer(dataGridViewColumn.Name,
                            ToSortOrder(direction), dataGridViewColumn.Name, ToSortOrder(direction)));
                            _previousSortColumHistory1 = dataGridViewColumn.Name;
                        }
                        else
                        {
                            _sortOrder = (direction == ListSortDirection.Ascending) ? SortOrder.Ascending
                                : SortOrder.Descending;
                            // just one column that has been sorted so far
                            if (_previousSortColumHistory1 == dataGridViewColumn.Name)   // this one is being sorted again, so don't change the priority
                            {
                                // Clicking the primary column again keeps the priorities: it sorts
                                // alone if there is no tie-break yet, and otherwise stays ahead of
                                // the second history column.
                                if (string.IsNullOrEmpty(_previousSortColumHistory2))
                                {
                                    Sort(new TwoColumnComparer(dataGridViewColumn.Name,
                                    ToSortOrder(direction), dataGridViewColumn.Name, ToSortOrder(direction)));
                                }
                                else
                                {
                                    var sort2 = GetSortOrderFromHistory(_previousSortColumHistory2);

                                    if (_sortOrder == SortOrder.None)
                                    {
                                        _sortOrder = GetSortOrderFromHistory(_previousSortColumHistory1);
                                    }

                                    var tc = new TwoColumnComparer(dataGridViewColumn.Name, _sortOrder,
                                        _previousSortColumHistory2, sort2);

                                    Sort(tc);
                                }
                            }
                            else  // the second in the QA history is being sorted
                            {
                                // A different column was clicked. It becomes the primary with the
                                // new direction, the old primary becomes the tie-break with its
                                // stored direction, and the old tie-break drops out. Example: a
                                // history of Name then Date, followed by a click on Price, gives
                                // Price then Name.
                                var currentSortOrder1 = GetSortOrderFromHistory(_previousSortColumHistory1);

                                if (_sortOrder == SortOrder.None)
                                {
                                    _sortOrder = GetSortOrderFromHistory(_previousSortColumHistory1);
                                }

                                var tc = new TwoColumnComparer(dataGridViewColumn.Name,
                                    _sortOrder, _previousSortColumHistory1, currentSortOrder1);

                                Sort(tc);
                                _previousSortColumHistory2 = _previousSortColumHistory1;
                                _previousSortColumHistory1 = dataGridViewColumn.Name;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the history logic falls back to a plain single-column sort,
                    // so a click still sorts something.
                    // A bound grid can't sort with a comparer; its data source sorts the column.
                    ex.ToString();
                    if (DataSource != null)
                        base.Sort(dataGridViewColumn, direction);
                    else
                        Sort(new TwoColumnComparer(dataGridViewColumn.Name,
                            ToSortOrder(direction), dataGridViewColumn.Name, ToSortOrder(direction)));
                }
            }
            // This point is reached after both branches unless the early return above was taken.
            // Clearing the flag keeps the next programmatic Sort from being recorded as a click.
            _sortFromColumnClick = false;
        }

        /// <summary>
        /// Maps the two ListSortDirection values to the matching SortOrder.
        /// </summary>
        private static SortOrder ToSortOrder(ListSortDirection direction)
        {
            return direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
        }

        /// <summary>
        /// Looks up a column's stored direction by name across the whole history, without filtering
        /// by grid. A column with no entry counts as Ascending.
        /// </summary>
        private SortOrder GetSortOrderFromHistory(string columnName)
        {
            var sortOrder = SortOrder.Ascending;
            if (_columnSortingList.Exists(c => c.ColumnName == columnName))
            {
                sortOrder = _columnSortingList.Find(c => c.ColumnName == columnName).Direction ==
                    ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            }
            return sortOrder;
        }

        /// <summary>
        /// With no Error subscriber the exception is dropped, so printing failures go unnoticed
        /// unless something listens to Error.
        /// </summary>
        protected virtual void HandleError(Exception ex)
        {
            if (Error != null)
            {
                this.Error(this, new EventArgs<Exception>(ex));
            }
        }

        /// <summary>
        /// Depends on columnIDCaptionIndex, which header clicks set and which otherwise keeps its
        /// last value. An index outside Columns yields null.
        /// </summary>
        public object GetRowId(DataGridViewRow dgvRow)
        {
            if (columnIDCaptionIndex < 0 || columnIDCaptionIndex >= Columns.Count)
            {
                return null;
            }
            return dgvRow.Cells[columnIDCaptionIndex].Value;
        }

        // Makes sure that sorting is really needed

        private Boolean CheckSortDirection(AdvDataGridViewComparer comparer)
        {
            // Walks adjacent rows with an ascending copy of the comparer and returns true only
            // when every pair already respects the requested order; equal neighbours pass. With
            // fewer than two rows it returns false, which makes Sort run anyway.
            AdvDataGridViewComparer clonedComparer = new AdvDataGridViewComparer(comparer.Col, ListSortDirection.Ascending);

            DataGridViewRow rowBefore = null;
            if (Rows.Count < 2) { return false; }

            Int32 result;
            foreach (DataGridViewRow row in Rows)
            {
                if (rowBefore != null)
                {
                    result = clonedComparer.Compare(rowBefore, row);
                    // Example for Descending: values 5 then 7 compare as -1 in ascending terms,
                    // which breaks descending order, so the sort is needed.
                    if ((comparer.Order == ListSortDirection.Ascending && result > 0) ||
                        (comparer.Order == ListSortDirection.Descending && result < 0))
                    {
                        return false;
                    }
                }
                rowBefore = row;
            }
            return true;
        }

		/// <summary>
		/// Removes the DataGridView's rows and performs cleanup to each
		/// row. The DataGridView will then be cleared. This method will
		/// not clear the columns in the DataGridView.
		/// </summary>
		public void ClearRows()
		{
			// Each row is stripped of menus, tooltips and tags while it is still attached,
			// collected here, and disposed only after Rows.Clear has removed them all.
			List<DataGridViewRow> disposableRows = new List<DataGridViewRow>();
			foreach (DataGridViewRow row in this.Rows) {
				this.OnRemoveRow(row);
				disposableRows.Add(row);
			}
			this.Rows.Clear();
			foreach (var row in disposableRows) {
				if (row != null)
					row.Dispose();
			}
			disposableRows.Clear();
			disposableRows = null;
		}

		/// <summary>
		/// This will remove a row at the specified index from the DataGridView.
		/// This method also performs cleanup on that row.
		/// </summary>
		/// <param name="rowIndex"></param>
		public void RemoveRow(int rowIndex)
		{
			// Out-of-range indexes are ignored rather than thrown.
			if (rowIndex < 0 || rowIndex >= this.Rows.Count)
				return;
			this.RemoveRow(this.Rows[rowIndex]);
		}

		/// <summary>
		/// This will remove the specified row from the DataGridView.
		/// This method also performs cleanup on that row.
		/// </summary>
		/// <param name="row"></param>
		public void RemoveRow(DataGridViewRow row)
		{
			if (row == null)
				return;
			// The row is disposed after it is removed, so callers must not keep using that
			// instance.
			this.OnRemoveRow(row);
			Rows.Remove(row);
			row.Dispose();
			row = null;
		}

		/// <summary>
		/// Drops per-row and per-cell references that a row would otherwise keep alive: context
		/// menus, tooltip text and cell tags. The row's own Tag and the cell styles are left alone.
		/// </summary>
		private void OnRemoveRow(DataGridViewRow row)
		{
			if (row == null)
				return;

			
			if (row.ContextMenuStrip != null) {
				row.ContextMenuStrip = null;
			}

			foreach(DataGridViewCell cell in row.Cells){
				if (cell.ContextMenuStrip != null) {
					cell.ContextMenuStrip = null;
				}
				if (cell.ToolTipText != string.Empty) {
					cell.ToolTipText = string.Empty;
				}
				if (cell.Tag != null) {
					cell.Tag = null;
				}
			}
		}

     
		/// <summary>
		/// Follows the same pattern as ClearRows, for columns: detach context menus, clear the
		/// collection, then dispose each column.
		/// </summary>
		public void ClearColumns()
		{
			List<DataGridViewColumn> disposableColumns = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn col in this.Columns)
			{
				if (col.ContextMenuStrip != null)
				{
					col.ContextMenuStrip = null;
				}
				disposableColumns.Add(col);
			}
			this.Columns.Clear();
			foreach (var col in disposableColumns)
			{
				if (col != null)
					col.Dispose();
			}
			disposableColumns.Clear();
			disposableColumns = null;
		}

		/// <summary>
		/// This will adjust the ForeColor of any cells that may be using the 
		/// same color as their backcolor. Sometimes when using custom backcolors,
		/// the cells may not be readible due to the ForeColor being the same color
		/// as the backcolor.
		/// </summary>
		public void AdjustTextForeColor()
		{
			// Only an exact RGB match between fore and back colour (alpha is ignored) swaps in an
			// inverted fore colour; near matches stay as they are. Only each cell's own Style is
			// checked, not inherited styles, and Empty back colours are skipped.
			if (this.Rows.Count == 0 || this.Columns.Count == 0)
				return;
			foreach (DataGridViewRow row in this.Rows)
			{
				// Walks by column count, so every row needs a cell for each column, which holds
				// for rows inside the grid.
				for(int i = 0; i < this.Columns.Count; i++)
				{
					DataGridViewCellStyle s = row.Cells[i].Style;
					if (s != null)
					{
						if (s.BackColor != System.Drawing.Color.Empty)
						{
							if (s.BackColor.R == s.ForeColor.R)
								if (s.BackColor.G == s.ForeColor.G)
									if (s.BackColor.B == s.ForeColor.B)
										s.ForeColor = ExtendedGraphics.InvertColor(s.ForeColor);
						}

						if (s.SelectionBackColor != System.Drawing.Color.Empty)
						{
							if (s.SelectionBackColor.R == s.SelectionForeColor.R)
								if (s.SelectionBackColor.G == s.SelectionForeColor.G)
									if (s.SelectionBackColor.B == s.SelectionForeColor.B)
										s.SelectionForeColor = ExtendedGraphics.InvertColor(s.SelectionForeColor);

						}
					}
					s = null;
				}
			}
		}
        #region Gradient Headers

		[DefaultValue(true)]
        public bool UseGradientHeaders
        {
            get
            {
                return  useGradientHeaders;
            }
            set
            {
                useGradientHeaders  = value;
            }
        }

	

        /// <summary>
        /// Header background used on screen and in print. This overload passes no image, so the
        /// plain fill branch below is taken.
        /// </summary>
        private void TekenAchtergrond(Graphics g, Rectangle r)
        {
            TekenAchtergrond(g, null, r, 1);
        }

        /// <summary>
        /// With no image, fills the rectangle with light gray. With an image, copies the frame at
        /// (index - 1) * width in the source and chooses how to slice it by whether the target is
        /// taller and/or wider than the image: a single stretch, three horizontal or vertical
        /// bands, or nine pieces, with s9 giving border sizes that are copied unscaled.
        /// </summary>
        private void TekenAchtergrond(Graphics g, Image obj, Rectangle r, int index)
        {
            if (obj == null)
            {
                using (Brush b = new SolidBrush(Color.FromArgb(249, 249, 249)))
                {
                    g.FillRectangle(b, r);
                }
                return;
            }


            int width = obj.Width;
            var s9 = Rectangle.FromLTRB(0, 0, 0, 0);
            Rectangle oDestR = new Rectangle();
            Rectangle oSourceR = new Rectangle();

            // Source offset of the frame: with a 20 px wide image, index 2 starts at x = 20.
            int VerticalOffset = (index - 1) * width;
            int HorizontalOffset = 0;

            int targetX = r.Left;
            int targetY = r.Top;

            // Target taller than the image but not wider: a top band, a stretched middle band and
            // a bottom band, sized by s9.
            if (r.Height > obj.Height && r.Width <= width) // 3step
            {
                oSourceR = new Rectangle(VerticalOffset, HorizontalOffset, width, s9.Top);
                oDestR = new Rectangle(targetX, targetY, r.Width, s9.Top);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset, HorizontalOffset + s9.Top, width, obj.Height - (s9.Top - s9.Bottom));
                oDestR = new Rectangle(targetX, targetY + s9.Top, r.Width, r.Height - (s9.Top - s9.Bottom));
                // With zero top and bottom borders, the source height is trimmed by one pixel, as
                // in the one-step branch.
                if (s9.Top + s9.Bottom == 0) oSourceR.Height -= 1;
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset, HorizontalOffset + (obj.Height - s9.Bottom), width, s9.Bottom);
                oDestR = new Rectangle(targetX, targetY + (r.Height - s9.Bottom), r.Width, s9.Bottom);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);
            }
            else if (r.Height <= obj.Height && r.Width > width) // 3step
            {
                // Target wider than the image but not taller: a left band, a stretched centre band
                // and a right band.
                oSourceR = new Rectangle(VerticalOffset, HorizontalOffset, s9.Left, obj.Height);
                oDestR = new Rectangle(targetX, targetY, s9.Left, r.Height);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + s9.Left, HorizontalOffset, width - (s9.Left - s9.Right), obj.Height);
                oDestR = new Rectangle(targetX + s9.Left, targetY, r.Width - (s9.Left - s9.Right), r.Height);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + (width - s9.Right), HorizontalOffset, s9.Right, obj.Height);
                oDestR = new Rectangle(targetX + (r.Width - s9.Right), targetY, s9.Right, r.Height);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

            }
            else if (r.Height <= obj.Height && r.Width <= width) //1step
            {
                // Target fits inside the image: one stretch of the frame, with the bottom pixel
                // row left out of the source.
                oSourceR = new Rectangle((index - 1) * width, 0, width, obj.Height - 1);
                g.DrawImage(obj, new Rectangle(targetX, targetY, r.Width, r.Height), oSourceR, GraphicsUnit.Pixel);
            }
            else if (r.Height > obj.Height && r.Width > width) // 9step
            {
                // Target larger both ways: four corners, four edges and the centre, where only the
                // edges and the centre are stretched.
                oSourceR = new Rectangle(VerticalOffset, HorizontalOffset, s9.Left, s9.Top);
                oDestR = new Rectangle(targetX, targetY, s9.Left, s9.Top);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset, HorizontalOffset + (obj.Height - s9.Bottom), s9.Left, s9.Bottom);
                oDestR = new Rectangle(targetX, targetY + (r.Height - s9.Bottom), s9.Left, s9.Bottom);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset, HorizontalOffset + s9.Top, s9.Left, obj.Height - (s9.Top - s9.Bottom));
                oDestR = new Rectangle(targetX, targetY + s9.Top, s9.Left, r.Height - (s9.Top - s9.Bottom));
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + s9.Left, HorizontalOffset, width - (s9.Left - s9.Right), s9.Top);
                oDestR = new Rectangle(targetX + s9.Left, targetY, r.Width - (s9.Left - s9.Right), s9.Top);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + (width - s9.Right), HorizontalOffset, s9.Right, s9.Top);
                oDestR = new Rectangle(targetX + (r.Width - s9.Right), targetY, s9.Right, s9.Top);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + (width - s9.Right), HorizontalOffset + s9.Top, s9.Right, obj.Height - (s9.Top - s9.Bottom));
                oDestR = new Rectangle(targetX + (r.Width - s9.Right), targetY + s9.Top, s9.Right, r.Height - (s9.Top - s9.Bottom));
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + (width - s9.Right), HorizontalOffset + (obj.Height - s9.Bottom), s9.Right, s9.Bottom);
                oDestR = new Rectangle(targetX + (r.Width - s9.Right), targetY + (r.Height - s9.Bottom), s9.Right, s9.Bottom);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + s9.Left, HorizontalOffset + (obj.Height - s9.Bottom), width - (s9.Left - s9.Right), s9.Bottom);
                oDestR = new Rectangle(targetX + s9.Left, targetY + (r.Height - s9.Bottom), r.Width - (s9.Left - s9.Right), s9.Bottom);
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);

                oSourceR = new Rectangle(VerticalOffset + s9.Left, HorizontalOffset + s9.Top, width - (s9.Left - s9.Right), obj.Height - (s9.Top - s9.Bottom));
                oDestR = new Rectangle(targetX + s9.Left, targetY + s9.Top, r.Width - (s9.Left - s9.Right), r.Height - (s9.Top - s9.Bottom));
                g.DrawImage(obj, oDestR, oSourceR, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Places a rectangle of alignThis's width inside withinThis. Example: with a containing
        /// width of 100 and an item width of 30, right alignment adds 70 to X, centre alignment
        /// adds (100 - 30 + 1) / 2 = 35, and left adds nothing; the width then becomes 30.
        /// </summary>
        private Rectangle HAlignWithin(Size alignThis, Rectangle withinThis, ContentAlignment align)
        {
            if ((align & anyRight) != ((ContentAlignment)0))
            {
                withinThis.X += withinThis.Width - alignThis.Width;
            }
            else if ((align & anyCenter) != ((ContentAlignment)0))
            {
                withinThis.X += (withinThis.Width - alignThis.Width + 1) / 2;
            }
            withinThis.Width = alignThis.Width;
            return withinThis;
        }

        /// <summary>
        /// Vertical twin of HAlignWithin: bottom moves Y by the height difference, middle moves it
        /// by half that difference rounded up, and top leaves it alone.
        /// </summary>
        private Rectangle VAlignWithin(Size alignThis, Rectangle withinThis, ContentAlignment align)
        {
            if ((align & anyBottom) != ((ContentAlignment)0))
            {
                withinThis.Y += withinThis.Height - alignThis.Height;
            }
            else if ((align & anyMiddle) != ((ContentAlignment)0))
            {
                withinThis.Y += (withinThis.Height - alignThis.Height + 1) / 2;
            }
            withinThis.Height = alignThis.Height;
            return withinThis;
        }

        /// <summary>
        /// Paints header-row cells, including the top-left corner cell, when gradient headers are
        /// on and no other handler has handled the cell. It draws the background, bold centred
        /// text, a light border and the sort arrow. Setting Handled stops the default header
        /// painting.
        /// </summary>
        private void EventCellPainting(Object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1 && e.Handled == false && useGradientHeaders)
            {
                TekenAchtergrond(e.Graphics, e.CellBounds);

                Rectangle textRect;
                using (StringFormat format = new StringFormat())
                {
                    format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                    SizeF tmp = e.Graphics.MeasureString((e.Value == null) ? string.Empty : e.Value.ToString(), Font,
                        new SizeF(e.CellBounds.Width, e.CellBounds.Height), format);
                    Size requestedTextSize = (tmp == null) ? Size.Empty : Size.Ceiling(tmp);
                    Rectangle textArea = e.CellBounds;
                    // Text is laid out in the cell shrunk by 4 px on every side.
                    textArea.Inflate(-4, -4);
                    textRect = textArea;
                }

                using (StringFormat format = new StringFormat())
                {
                    format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    // NoWrap with ellipsis trimming keeps long captions on one line, cut off at
                    // the end.
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.Trimming = StringTrimming.EllipsisCharacter;


                    using (Brush brush = new SolidBrush(Color.FromArgb(85, 85, 85)))
                    {
                        e.Graphics.DrawString((e.Value == null) ? string.Empty : e.Value.ToString(),
                            new Font(Font.FontFamily, Font.Size, FontStyle.Bold), brush, textRect, format);
                    }
                    // The border is shifted one pixel left and is one pixel shorter, so
                    // neighbouring header borders overlap instead of doubling.
                    Rectangle rect = new Rectangle(e.CellBounds.X - 1, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height - 1);
                    e.Graphics.DrawRectangle(new Pen(Color.FromArgb(224, 224, 224)), rect);


                    // The arrow follows this control's own sort order, which falls back to the base
                    // order, for example for bound-grid sorts. Without a sorted column, it shows the
                    // base glyph.
                    if (sortedColumn != null && sortedColumn.Index == e.ColumnIndex)
                    {
                        ColumnHeaderPainter.DrawSortArrow(e.Graphics, SortOrder, e.CellBounds, gradientTextColor);
                    }
                    else if (sortedColumn == null && e.ColumnIndex >= 0 && Columns[e.ColumnIndex].HeaderCell != null)
                    {
                        ColumnHeaderPainter.DrawSortArrow(e.Graphics, Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection, e.CellBounds, gradientTextColor);
                    }
                }
                e.Handled = true;
            }

        }

        #endregion

        #region Exporting to CSV

        /// <summary>
        /// Writes the captions of visible columns in Columns order, not display order. Each caption
        /// is quoted, with embedded quotes doubled: a caption Size "XL" becomes "Size ""XL""".
        /// Derived grids can override this to change the header line.
        /// </summary>
        protected virtual void WriteCSVHeader(TextWriter Writer)
        {
            int i = 0;
            foreach (DataGridViewColumn col in Columns)
            {
                if (col.Visible)
                {
                    if (i > 0)
                    {
                        Writer.Write(",");
                    }
                    Writer.Write(String.Format("\"{0}\"", col.HeaderText.Replace("\"", "\"\"")));
                    i++;
                }
            }
            Writer.WriteLine();
        }

        /// <summary>
        /// Uses the same quoting for one row. Null values become empty quoted fields through
        /// Convert.ToString, and the fields line up with WriteCSVHeader because both test Visible.
        /// </summary>
        protected virtual void ExportRowToCSV(TextWriter Writer, DataGridViewRow row)
        {
            int i = 0;
            foreach (DataGridViewColumn col in Columns)
            {
                if (col.Visible)
                {
                    if (i > 0)
                    {
                        Writer.Write(",");
                    }
                    Writer.Write(String.Format("\"{0}\"", Convert.ToString(row.Cells[col.Index].Value).Replace("\"", "\"\"")));
                    i++;
                }
            }
            Writer.WriteLine();
        }

        ////////////////////////////////////////////////////////////////////////////
        // Exporting (methods)

        /// <summary>
        /// Exports the DataGridView to CSV and shows the select file dialog.
        /// </summary>
        /// <param name="dialogTitle">Dialog title.</param>
        /// <param name="defaultFileName">Default save file name.</param>
        public virtual void ExportToCSVAndShowSaveFileDialog(String dialogTitle, String defaultFileName)
        {
            // An empty grid throws before the dialog opens, and a cancelled dialog returns without
            // writing anything.
            if (Columns.Count == 0 || Rows.Count == 0)
            {
                throw new Exception("There is no data to export.");
            }

            SaveFileDialog diag = new SaveFileDialog();
            Stream fstream = null;

            diag.Title = dialogTitle ?? "Export";
            diag.FileName = defaultFileName ?? String.Empty;
            diag.DefaultExt = "csv";
            diag.Filter = "CSV (Comma delimited)|*.csv";

            if (diag.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                // OpenFile creates or overwrites the chosen file, and the finally block closes it
                // even when writing throws.
                fstream = diag.OpenFile();
                ExportToCSV(fstream);
            }
            finally
            {
                if (fstream != null)
                {
                    fstream.Dispose();
                    fstream = null;
                }
            }
        }

        /// <summary>
        /// Exports the DataGridView to CSV.
        /// </summary>
        /// <param name="filename">Full file path to save the CSV.</param>
        public virtual void ExportToCSV(String filename)
        {
            Stream fstream = null;

            // Whitespace-only names are rejected too. FileMode.Create truncates an existing file.
            if (filename == null || filename.Trim().Length == 0)
            {
                throw new Exception("Invalid filename, it cannot be blank.");
            }

            try
            {
                fstream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite);
                ExportToCSV(fstream);
            }
            finally
            {
                if (fstream != null)
                {
                    fstream.Dispose();
                    fstream = null;
                }
            }
        }

        /// <summary>
        /// Exports the DataGridView to CSV.
        /// </summary>
        /// <param name="streamObj">Stream object to write the CSV to.</param>
        public virtual void ExportToCSV(Stream streamObj)
        {
            StreamWriter Writer = null;

            if (Columns.Count == 0 || Rows.Count == 0)
            {
                throw new Exception("There is no data to export.");
            }

            try
            {
                // Output is UTF-8. Disposing the writer in the finally block also closes the
                // stream passed in, so the caller cannot write to that stream afterwards.
                Writer = new StreamWriter(streamObj, Encoding.UTF8);

                //write header
                WriteCSVHeader(Writer);

                //write rows
                foreach (DataGridViewRow row in Rows)
                {
                    ExportRowToCSV(Writer, row);
                }
                Writer.Flush();
            }
            finally
            {
                if (Writer != null)
                {
                    Writer.Dispose();
                    Writer = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Assigning null is ignored, so once a list is set it can only be replaced, not removed.
        /// Until the first assignment the field is null.
        /// </summary>
        public List<ColumnSorting> ColumnSortingList
        {
            get { return _columnSortingList; }
            set
            {
                if (value != null)
                {
                    _columnSortingList = value;
                }
            }
        }

		#region Inner Classes

		/// <summary>
		/// Default cell copier which carries the value, style and state of
		/// one cell over to another.
		/// </summary>
		public class CopyDataGridViewCellClass : ICopyDataGridViewCell
		{
			/// <summary>
			/// Value, context menu, style and tag are copied only when the source has them, so a
			/// null source value leaves the target's value unchanged. Tooltip, selection and error
			/// text are always copied.
			/// </summary>
			public virtual void Copy(DataGridViewCell from, DataGridViewCell to)
			{
				if (from != null && to != null)
				{
					if (from.Value != null)
					{
						to.Value = from.Value;
					}
					if (from.ContextMenuStrip != null)
					{
						to.ContextMenuStrip = from.ContextMenuStrip;
					}
					if (from.Style != null)
					{
						to.Style = from.Style;
					}
					if (from.Tag != null)
					{
						to.Tag = from.Tag;
					}
					to.ToolTipText = from.ToolTipText;
					to.Selected = from.Selected;
					to.ErrorText = from.ErrorText;
				}
			}
		}

		/// <summary>
		/// Base comparer class for sorting DataGridView columns.
		/// </summary>
		public class AdvDataGridViewComparer : IComparer
		{
			#region Properties

			/// <summary>
			/// Index into each row's Cells. A row with fewer cells treats its value as null.
			/// </summary>
			private Int32 col;
			public Int32 Col
			{
				set
				{
					col = value;
				}
				get
				{
					return col;
				}
			}

			private System.ComponentModel.ListSortDirection order;
			public System.ComponentModel.ListSortDirection Order
			{
				set
				{
					order = value;
				}
				get
				{
					return order;
				}
			}

			#endregion

			#region Construction

			/// <summary>
			/// Initialize blank/empty.
			/// </summary>
			public AdvDataGridViewComparer()
			{
				this.col = 0;
				this.order = ListSortDirection.Ascending;
			}

			/// <summary>
			/// Initialize with a column and list sort direction.
			/// </summary>
			/// <param name="column"></param>
			/// <param name="order"></param>
			public AdvDataGridViewComparer(Int32 column, ListSortDirection order)
			{
				this.col = column;
				this.order = order;
			}

			#endregion

			#region Compare

			/// <summary>
			/// Compares two rows in the DataGridView and returns
			/// the sort order for the two rows.
			/// </summary>
			/// <param name="x"></param>
			/// <param name="y"></param>
			/// <returns></returns>
			public Int32 Compare(Object x, Object y)
			{
				// -2 marks "not decided yet"; each stage below runs only while the result is still
				// -2.
				Int32 returnVal = -2;  // default

				// Null rows come first in ascending order.
				if (x == null)
				{
					if (y == null)
					{
						returnVal = 0;
					}
					else
					{
						returnVal = -1;
					}
				}
				else if (y == null)
				{
					returnVal = 1;
				}

				if(returnVal == -2)
				{
                    Object aValue;
                    if (col < ((DataGridViewRow)x).Cells.Count)
						aValue = ((DataGridViewRow)x).Cells[col].Value;
                    else
                        aValue = null;

                    Object bValue;
                    if (col < ((DataGridViewRow)y).Cells.Count)
						bValue = ((DataGridViewRow)y).Cells[col].Value;
                    else
                        bValue = null;

                    // Null cell values sort before non-null ones. DBNull is handled separately
                    // after this.
                    if (aValue == null)
                    {
                        if (bValue == null)
                            returnVal = 0;
                        else
                            returnVal = -1;
                    }
                    else if (bValue == null)
                        returnVal = 1;

                    if (returnVal == -2)
                    {
                        if (aValue is DBNull)
                        {
                            if (bValue is DBNull)
                                returnVal = 0;
                            else
                                returnVal = -1;
                        }
                        else if (bValue is DBNull)
                            returnVal = 1;

                        // Both values are turned into text and parsed in turn as int, double and
                        // DateTime under the current culture; the first type both strings parse as
                        // decides. Example: "10" and "9" compare as 10 > 9, unlike text, where
                        // "10" < "9". Mixed kinds, such as a number and a word, fall through to a
                        // culture-aware string comparison.
                        if (returnVal == -2)
                        {
                            string aStringValue = Convert.ToString(aValue);
                            string bStringValue = Convert.ToString(bValue);
                            int aInt;
                            int bInt;
                            if (int.TryParse(aStringValue, out aInt) && int.TryParse(bStringValue, out bInt))
                                returnVal = aInt.CompareTo(bInt);
                            else
                            {
                                double aDouble;
                                double bDouble;
                                if (double.TryParse(aStringValue, out aDouble) && double.TryParse(bStringValue, out bDouble))
                                    returnVal = aDouble.CompareTo(bDouble);
                                else
                                {
                                    DateTime aDateTime;
                                    DateTime bDateTime;
                                    if (DateTime.TryParse(aStringValue, out aDateTime) && DateTime.TryParse(bStringValue, out bDateTime))
                                        returnVal = aDateTime.CompareTo(bDateTime);
                                    else
                                        returnVal = aStringValue.CompareTo(bStringValue);
                                }
                            }
                        }
                    }
				}

				// Descending negates the whole result, so nulls and DBNull end up last instead of
				// first.
				if (order == ListSortDirection.Descending)
				{
					return -returnVal;
				}
				else
				{
					return returnVal;
				}
			}

			#endregion
		}

        /// <summary>
        /// Compares rows by a primary column and, on a tie, by a second column, each with its own
        /// direction. The values do not come from cell values but from a list held inside each
        /// cell's Tag object, which is read through reflection and indexed by column index.
        /// </summary>
        public class TwoColumnComparer : IComparer
        {
            /// <summary>
            /// Reflection handles cached across all instances and keyed by the Tag type name, so
            /// the lookup is repeated only when a cell with a different Tag type turns up.
            /// </summary>
            private static string _gridCellTagType;
            private static PropertyInfo _userInfoProperty;
            private static FieldInfo _rawDataField;
            public TwoColumnComparer(string pSortColumnName1, SortOrder pSortOrder1,
                string pSortColumnName2, SortOrder pSortOrder2)
            {
                _SortColumnName1 = pSortColumnName1;
                // Only Ascending gives +1; Descending and None both give -1.
                _SortOrderMultiplier1 =
                    (pSortOrder1 == SortOrder.Ascending ? 1 : -1);

                _SortColumnName2 = pSortColumnName2;
                _SortOrderMultiplier2 =
                    (pSortOrder2 == SortOrder.Ascending ? 1 : -1);
            }

            public int Compare(object x, object y)
            {
                DataGridViewRow row1 = (DataGridViewRow)x;
                DataGridViewRow row2 = (DataGridViewRow)y;

                // Resolves column types and indexes on the first comparison and reuses them for
                // the rest of the sort.
                SetDataTypeAndIndex(row1);

                // The cache is checked against the primary-column cell of x on each comparison. A
                // cell whose Tag is null keeps whatever handles were cached before.
                string cellTagType = row1.Cells[_SortColumnName1].Tag?.GetType().Name;
                if (cellTagType != null && cellTagType != _gridCellTagType)
                {
                    AdvDataGridView.TwoColumnComparer._gridCellTagType = cellTagType;
                    AdvDataGridView.TwoColumnComparer._userInfoProperty = row1.Cells[_SortColumnName1].GetType().GetProperty("Tag");
                    // The field is looked up on the type of the Tag value, so that type must
                    // expose a field named Tag that holds the row's data list.
                    AdvDataGridView.TwoColumnComparer._rawDataField = AdvDataGridView.TwoColumnComparer._userInfoProperty.GetValue(row1.Cells[_SortColumnName1]).GetType().GetField("Tag");
                }

                object column1Value1 = ExtractUnderlyingValue(row1, _column1Index);
                object column1Value2 = ExtractUnderlyingValue(row2, _column1Index);
                int result = _SortOrderMultiplier1 * CompareValues(column1Value1, column1Value2, _column1DataType);

                // Rows tied on the primary column fall to the second column with its own
                // multiplier. When both names are the same, the tie stands and the result is 0.
                if (result == 0)
                {
                    // the cells are the same so compare by the seond column and return
                    column1Value1 = ExtractUnderlyingValue(row1, _column2Index);
                    column1Value2 = ExtractUnderlyingValue(row2, _column2Index);
                    result = _SortOrderMultiplier2 * CompareValues(column1Value1, column1Value2, _column2DataType);
                }

                return result;
            }

            /// <summary>
            /// Null or empty values count as the smallest, so they lead in ascending order and
            /// trail in descending order. Strings are parsed according to the column's DataType,
            /// and boxed values are unboxed directly. Any parse or cast failure, for example
            /// unboxing a boxed int as long, is caught, and the two values are then compared as
            /// text.
            /// </summary>
            private int CompareValues(object value1, object value2, int dataType)
            {
                if ((value1 == null || string.IsNullOrEmpty(value1.ToString())) &&
                    (value2 == null || string.IsNullOrEmpty(value2.ToString())))
                {
                    return 0;
                }
                if (value1 == null || string.IsNullOrEmpty(value1.ToString()))
                {
                    return -1;
                }
                if (value2 == null || string.IsNullOrEmpty(value2.ToString()))
                {
                    return 1;
                }

                try
                {
                    switch (dataType)
                    {
                        case (int)DataType.LONG:
                        case (int)DataType.ULONG:
                            {
                                if (value1 is string v1 && value2 is string v2)
                                {
                                    return long.Parse(v1).CompareTo(long.Parse(v2));
                                }
                                return ((long)value1).CompareTo((long)value2);
                            }
                        case (int)DataType.DECIMAL:
                        case (int)DataType.DOUBLE:
                            {
                                if (value1 is string v1 && value2 is string v2)
                                {
                                    return double.Parse(v1).CompareTo(double.Parse(v2));
                                }
                                return ((double)value1).CompareTo((double)value2);
                            }
                        case (int)DataType.DATE:
                        case (int)DataType.DATETIME:
                            {
                                if (value1 is string v1 && value2 is string v2)
                                {
                                    return DateTime.Parse(v1).CompareTo(DateTime.Parse(v2));
                                }
                                return ((DateTime)value1).CompareTo((DateTime)value2);
                            }
                        case (int)DataType.TIME:
                        case (int)DataType.TIMESTAMP:
                            {
                                if (value1 is string v1 && value2 is string v2)
                                {
                                    return TimeSpan.Parse(v1).CompareTo(TimeSpan.Parse(v2));
                                }
                                return ((TimeSpan)value1).CompareTo((TimeSpan)value2);
                            }
                        // Types outside the listed cases compare by their text,
                        // culture-sensitively.
                        default:
                            {
                                return string.Compare(value1.ToString(), value2.ToString());
                            }
                    }
                }
                catch (Exception)
                {
                    return string.Compare(value1.ToString(), value2.ToString());
                }
            }
            private string _SortColumnName1;
            private int _SortOrderMultiplier1;
            private string _SortColumnName2;
            private int _SortOrderMultiplier2;
            /// <summary>
            /// -1 means not resolved yet. SetDataTypeAndIndex fills these once for each comparer
            /// instance.
            /// </summary>
            private int _column1DataType = -1;
            private int _column2DataType = -1;
            private int _column1Index = -1;
            private int _column2Index = -1;
            /// <summary>
            /// Reads SettingValueTypeSys from the column's Tag through reflection and parses it as
            /// an int. A missing Tag, a missing property or a non-numeric value leaves the INTEGER
            /// default.
            /// </summary>
            private int GetDataType(DataGridViewRow row, string columnName)
            {
                // default to integer type
                int result = (int)DataType.INTEGER;
                try
                {
                    // use DB storage type here since UI type may not match i.e. stores a string but displays a
                    // picklist or currency symbol
                    DataGridViewColumn column = row.DataGridView.Columns[columnName];
                    result = int.Parse(column.Tag.GetType().GetProperty("SettingValueTypeSys").GetValue(column.Tag, null).ToString());
                }
                catch (Exception)
                {
                }
                return result;
            }

            private void SetDataTypeAndIndex(DataGridViewRow row)
            {
                if (_column1DataType == -1)
                {
                    _column1DataType = GetDataType(row, _SortColumnName1);
                }
                if (_column2DataType == -1)
                {
                    _column2DataType = GetDataType(row, _SortColumnName2);
                }

                // Both column names must exist in the grid: Columns[name] gives null for an
                // unknown name, and reading Index on it would then throw.
                if (_column1Index == -1)
                {
                    _column1Index = row.DataGridView.Columns[_SortColumnName1].Index;
                }
                if (_column2Index == -1)
                {
                    _column2Index = row.DataGridView.Columns[_SortColumnName2].Index;
                }
            }
            /// <summary>
            /// Gets the cell's Tag, reads its data list through the cached field, and returns the
            /// entry at the column's index, so the list is expected to follow grid column order.
            /// </summary>
            private object ExtractUnderlyingValue(DataGridViewRow row, int index)
            {
                var userInfo = _userInfoProperty.GetValue(row.Cells[index]);
                IList rawData = _rawDataField.GetValue(userInfo) as IList;
                return rawData[index];
            }
        }

		#endregion

		#region printing

		/// <summary>
		/// The document being printed by this control. 
		/// This can (and must) be configured prior to printing.
		/// </summary>
		public PrintDocument PrintDocument
		{
            // Derived classes can swap the document. Handlers are attached per Print call, so a
            // replacement takes effect on the next print.
            protected set { printDocument = value; }
			get { return printDocument; }
		}

		/// <summary>
		/// Gets or sets the page orientation used when printing.
		/// You can choose to let the class automatically decide
		/// which orientation to use (Auto).
		/// Default: Default
		/// </summary>
		[DefaultValue(typeof(PrintPageOrientation), "Default")]
		public PrintPageOrientation PageOrientation
		{
			set { pageOrientation = value; }
			get { return pageOrientation; }
		}

		/// <summary>
		/// Gets or sets the title used at the top of printed page.
		/// </summary>
		[DefaultValue("")]
		public String PrintTitle
		{
			set { printTitle = value; }
			get { return printTitle; }
		}

		/// <summary>
		/// Gets or sets if all the rows should be rendered to print (true)
		/// or only the rows that are selected (false).
		/// </summary>
		[DefaultValue(true)]
		public Boolean PrintAllRows
		{
			set { printAllRows = value; }
			get { return printAllRows; }
		}

		/// <summary>
		/// Gets or sets if all the columns should scale so that all of them will
		/// be within the printed pages width.
		/// </summary>
		[DefaultValue(false)]
		public Boolean FitToPageWidth
		{
			set { fitToPageWidth = value; }
			get { return fitToPageWidth; }
		}

		/// <summary>
		/// Gets or sets whether or not to print page numbers at the bottom of
		/// each printed page.
		/// </summary>
		[DefaultValue(true)]
		public Boolean IsPrintFooter
		{
			set { printFooter = value; }
			get { return printFooter; }
		}

		/// <summary>
		/// Gets or sets whether or not to print rows with their height exactly as
		/// they appear on the GUI. Also limits printing to only the visible columns.
		/// </summary>
		[DefaultValue(false)]
		public Boolean PrintWithDisplayedRowHeight
		{
			set { printWithDisplayedRowHeight = value; }
			get { return printWithDisplayedRowHeight; }
		}

		/// <summary>
		/// Prints the current DataGridView using the current print settings.
		/// </summary>
		/// <param name="showPrintPreview"></param>
		/// <param name="pageOrientation"></param>
		public virtual void Print(Boolean showPrintPreview,
											   PrintPageOrientation pageOrientation)
		{
			// Reuses the stored settings and prints every visible column.
			this.Print(showPrintPreview, pageOrientation, this.printTitle, fitToPageWidth, this.printAllRows,
				this.printFooter, this.printWithDisplayedRowHeight, null);
		}

		public virtual void Print(Boolean showPrintPreview,
													PrintPageOrientation pageOrientation,
													String printTitle,
													 Boolean fitToPageWidth,
													Boolean printAllRows,
													Boolean printFooter,
													Boolean printWithDisplayedRowHeight)
		{
			Print(showPrintPreview, pageOrientation, printTitle, fitToPageWidth, printAllRows,
				printFooter, printWithDisplayedRowHeight, null);
		}

		/// <summary>
		/// Prints the current DataGridView with the specified display name.
		/// </summary>
		/// <param name="showPrintPreview"></param>
		/// <param name="pageOrientation"></param>
		/// <param name="printTitle"></param>
		public virtual void Print(Boolean showPrintPreview,
													PrintPageOrientation pageOrientation,
													String printTitle,
													Boolean fitToPageWidth,
													Boolean printAllRows,
													Boolean printFooter,
													Boolean printWithDisplayedRowHeight,
													List<String> printColumns)
		{
			// Stores the passed settings as the new defaults, builds the column and row lists,
			// picks the orientation, then prints, optionally after a preview. Formatting objects
			// and template controls are created once and reused. Any exception goes to HandleError
			// instead of the caller.
			try
			{
				if (printColumns == null)
				{
					// Columns are chosen by HeaderText, so two visible columns with the same
					// caption both print when that caption is listed.
					this.printColumns.Clear();
					foreach (DataGridViewColumn col in this.Columns)
						if (col.Visible)
							this.printColumns.Add(col.HeaderText);
				}
				else
				{
					this.printColumns.Clear();
					this.printColumns.AddRange(printColumns);
				}

				this.printTitle = printTitle;
				this.printDocument.DocumentName = (printTitle == null) ? String.Empty : printTitle;

				this.printAllRows = printAllRows;
				this.fitToPageWidth = fitToPageWidth;
				this.printFooter = printFooter;
				this.pageOrientation = pageOrientation;
				this.printWithDisplayedRowHeight = printWithDisplayedRowHeight;

				if (this.strFormat == null)
				{
					this.strFormat = new StringFormat();
					this.strFormat.Alignment = StringAlignment.Near;
					this.strFormat.LineAlignment = StringAlignment.Center;
					this.strFormat.Trimming = StringTrimming.EllipsisCharacter;
				}

				if (this.strHeaderFormat == null)
				{
					this.strHeaderFormat = new StringFormat();
					this.strHeaderFormat.Alignment = StringAlignment.Center;
					this.strHeaderFormat.LineAlignment = StringAlignment.Center;
					this.strHeaderFormat.Trimming = StringTrimming.EllipsisCharacter;
				}

				if (this.strFormatComboBox == null)
				{
					this.strFormatComboBox = new StringFormat();
					this.strFormatComboBox.LineAlignment = StringAlignment.Center;
					this.strFormatComboBox.FormatFlags = StringFormatFlags.NoWrap;
					this.strFormatComboBox.Trimming = StringTrimming.EllipsisCharacter;
				}

				if (this.cellButton == null)
				{ this.cellButton = new System.Windows.Forms.Button(); }
				if (this.cellCheckBox == null)
				{ this.cellCheckBox = new System.Windows.Forms.CheckBox(); }
				if (this.cellComboBox == null)
				{ this.cellComboBox = new System.Windows.Forms.ComboBox(); }

				// Counters start fresh. headerHeight begins at the on-screen header height, and
				// DoPrintCalculations can only raise it.
				this.totalPages = 1;
				this.totalSubPages = 1;
				this.headerHeight = this.ColumnHeadersHeight;
				this.cellHeight = 0;
				this.totalWidth = 0;

				this.printOrderedColumns.Clear();
				foreach (DataGridViewColumn col in this.Columns)
				{
					if (col.Visible && this.printColumns.Contains(col.HeaderText))
					{
						// Only visible columns named in printColumns are kept. PrintDGVColumnInfo
						// compares by DisplayIndex, the key BinaryAdd works with, and totalWidth
						// sums the on-screen widths of these columns for FitToPageWidth scaling.
						this.printOrderedColumns.BinaryAdd(new PrintDGVColumnInfo(col));
						this.totalWidth += col.Width;
					}
				}

				this.printRows.Clear();
				foreach (DataGridViewRow row in this.Rows)
				{
					// The new-row placeholder is never printed, and with PrintAllRows false only
					// selected rows print.
					if (!row.IsNewRow)
					{
						if (this.printAllRows || row.Selected)
						{
							this.printRows.Add(new PrintDGVRowInfo(row));
						}
					}
				}

				#region Determine print orientation

				switch (this.pageOrientation)
				{
					case (PrintPageOrientation.Portrait):
						this.printDocument.DefaultPageSettings.Landscape = false;
						break;
					case (PrintPageOrientation.Landscape):
						this.printDocument.DefaultPageSettings.Landscape = true;
						break;
					case (PrintPageOrientation.Auto):
						// Auto runs two dry layouts and chooses landscape only when it needs fewer
						// pages.
						this.printDocument.DefaultPageSettings.Landscape = this.ShouldPrintLandscape();
						break;
					default:
						// already set by PrintDocument.DefaultPageSettings
						break;
				}

				#endregion

				// Handlers are attached per call and detached after printing or after a cancelled
				// preview.
				this.printDocument.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
				this.printDocument.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPage);

				if (showPrintPreview)
				{
					PrintPreviewDialog diag = new PrintPreviewDialog();
					diag.Document = this.printDocument;

					// Cancelling the preview returns without sending anything to the printer.
					if (diag.ShowDialog() != DialogResult.OK)
					{
						printDocument.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
						printDocument.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPage);
						return;
					}
				}

				printDocument.Print();

				printDocument.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
				printDocument.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPage);
			}
			catch (Exception ex)
			{
				HandleError(ex);
			}
		}

		/// <summary>
		/// Managed code for the PrintDocument.BeginPrint method. Performs
		/// neccessary reset methods.
		/// </summary>
		protected virtual void PrintDoc_BeginPrint(Object sender, PrintEventArgs e)
		{
			try
			{
				this.ResetPrintCalculations();
			}
			catch (Exception ex)
			{
				HandleError(ex);
			}
		}

		/// <summary>
		/// Managed code for the PrintDocument.PrintPage method. Renders the
		/// DataGridView to the printer after all the 'dirty' work has been
		/// performed.
		/// </summary>
		protected virtual void PrintDoc_PrintPage(Object sender, PrintPageEventArgs e)
		{
			// rowPos is the first row of the current band of rows; each page prints from there,
			// for the columns of sub page subPagePos. Example: 100 rows, 40 rows per page and two
			// column sub pages give rows 0-39 on sub page 0, rows 0-39 on sub page 1, rows 40-79
			// on sub page 0, and so on. rowPos moves on only after the last sub page.
			Int32 rowRenderFrom = this.rowPos;

			int y = e.MarginBounds.Top;
			SolidBrush cellBrushBase = null; // default cell fill
			Pen pen = null; // default cell line color/thickness

			try
			{
				#region Do Calcs
				cellBrushBase = new SolidBrush(Color.White);

				// this call attempts to run through to fill in defaults like page widths, rows etc.
				// calculations done in one event should still be available in the next
				if (this.pageNo == 1)
				{
					// On the first page, a full layout and a silent pagination run fill in column
					// positions, row heights and totalPages. The counters then go back to page one
					// for the real rendering.
					DoPrintCalculations(e);
					ResetPrintCalculations(e);
				}
				#endregion

				#region Print
				while (rowRenderFrom <= this.printRows.Count - 1)
				{
										
					DataGridViewRow row = this.printRows[rowRenderFrom].Row;
					this.cellHeight = this.printRows[rowRenderFrom].Height;

					// A row that would reach the bottom margin ends the page: footer, next sub
					// page, and only after the last sub page does rowPos move to this row.
					if (y + this.cellHeight >= e.MarginBounds.Height + e.MarginBounds.Top)
					{
						this.PrintFooter(e);
						this.newPage = true;
						this.subPagePos++;

						if (this.subPagePos == this.totalSubPages)
						{
							this.subPagePos = 0;
							this.rowPos = rowRenderFrom;
						}

						this.pageNo++;
						e.HasMorePages = true;
						return;
					}

					// Each new page draws the title and, when column headers are shown, the header
					// cells of the current sub page; rows then start below them.
					if (this.newPage)
					{
						PrintHeader(e);
						if (this.ColumnHeadersVisible)
						{
							y = e.MarginBounds.Top;
							int colCount = 0;
							foreach (PrintDGVColumnInfo colInfo in printOrderedColumns)
							{
								if (colInfo.SubPage == this.subPagePos)
								{
									PrintHeaderColumn(e, colInfo, y);
									colCount++;
								}
							}
							this.newPage = false;
							y += this.headerHeight;
						}
					}

					int iCol = 0;
					foreach (PrintDGVColumnInfo colInfo in this.printOrderedColumns)
					{
						if (colInfo.SubPage == this.subPagePos)
						{
							// Cells are taken by the column's grid index, recorded when the column
							// info was built.
							DataGridViewCell cell = row.Cells[colInfo.Index];
							PrintCell(e, colInfo, cell, y, ref cellBrushBase);
							iCol++;
						}
					}
					y += this.cellHeight;
					rowRenderFrom++;
				}


				// All remaining rows have fit. If more column sub pages are left, the same rows
				// print again on the next page for those columns; after the last sub page,
				// printing stops.
				if (rowRenderFrom > 0 && this.subPagePos < this.totalSubPages)
				{
					this.PrintFooter(e);
					this.newPage = true;
					this.subPagePos++;

					if (this.subPagePos == this.totalSubPages)
					{
						this.subPagePos = 0;
						this.rowPos = rowRenderFrom;
						e.HasMorePages = false;
					}
					else
					{
						this.pageNo++;
						e.HasMorePages = true;
						return;
					}
				}

				// With no rows to print, only the title and the footer appear on the single page.
				if (rowRenderFrom == 0)
				{
					PrintHeader(e);
				}

				PrintFooter(e);
				e.HasMorePages = false;
				return;
				#endregion
			}
			catch (Exception ex)
			{
				HandleError(ex);
				return;
			}
			finally
			{
				if (pen != null)
					pen.Dispose();
				if (cellBrushBase != null)
					cellBrushBase.Dispose();
			}
		}

		/// <summary>
		/// Defaults to the main routine.
		/// </summary>
		protected virtual void ResetPrintCalculations()
		{
			this.ResetPrintCalculations(null);
		}

		/// <summary>
		/// Resets all columns and initial values for the calculation functions.
		/// </summary>
		protected virtual void ResetPrintCalculations(PrintPageEventArgs e)
		{
			// Puts the page state machine back on page one, the first sub page and the first row,
			// with a header pending.
			if (e != null)
				e.HasMorePages = false;

			this.pageNo = 1;
			this.newPage = true;
			this.rowPos = 0;
			this.subPagePos = 0;
		}

		/// <summary>
		/// Calculates whether of not the printing should be in landscape.
		/// Only called when the PageOrientation for printing has been
		/// set to Auto.
		/// </summary>
		/// <returns></returns>
		protected virtual Boolean ShouldPrintLandscape()
		{
			#region Set Initial
			Graphics g = null;
			try
			{
				// Measuring uses a Graphics created from the control, so the dry runs use screen
				// metrics.
				g = this.CreateGraphics();
				// Margin bounds are rebuilt from the page settings in the shape PrintPageEventArgs
				// provides during printing.
				int marginX = this.printDocument.DefaultPageSettings.Bounds.X + this.printDocument.DefaultPageSettings.Margins.Left;
				int marginY = this.printDocument.DefaultPageSettings.Bounds.Y + this.printDocument.DefaultPageSettings.Margins.Top;
				Rectangle marginBounds = new Rectangle(
					marginX,
					marginY,
					this.printDocument.DefaultPageSettings.Bounds.Width - this.printDocument.DefaultPageSettings.Margins.Right - marginX,
					this.printDocument.DefaultPageSettings.Bounds.Height - this.printDocument.DefaultPageSettings.Margins.Bottom - marginY);
				Rectangle bounds = this.printDocument.DefaultPageSettings.Bounds;

				PrintPageEventArgs e =
					new PrintPageEventArgs(
						g,
						marginBounds,
						bounds,
						this.printDocument.DefaultPageSettings);

				// The dry run starts from the first page, whatever an earlier print left behind.
				this.ResetPrintCalculations(e);
				this.DoPrintCalculations(e);			
				this.ResetPrintCalculations(e);
				#endregion

				#region Reset and run with flipped page settings
				// The second run swaps width and height, which is the other orientation. Row and
				// header heights measured in the first run are kept and can only grow.
				int orgTotalPages = this.totalPages;

				marginBounds = new Rectangle(
					marginX,
					marginY,
					marginBounds.Height,
					marginBounds.Width);

				bounds = new Rectangle(
					bounds.X,
					bounds.Y,
					bounds.Height,
					bounds.Width);

				e =
					new PrintPageEventArgs(
						g,
						marginBounds,
						bounds,
						this.printDocument.DefaultPageSettings);

				this.DoPrintCalculations(e);
				this.ResetPrintCalculations(e);
				#endregion

				// Landscape is chosen when it needs fewer pages than portrait, whichever
				// orientation the settings start in, and a tie keeps portrait. Example: settings
				// in portrait, with 6 pages in portrait and 4 in landscape, return true.
				return (printDocument.DefaultPageSettings.Landscape) ?
					orgTotalPages < this.totalPages :
					this.totalPages < orgTotalPages;
			}
			finally
			{
				if (g != null)
					g.Dispose();
			}
		}

		/// <summary>
		/// Recalculates pages and page data.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void DoPrintCalculations(PrintPageEventArgs e)
		{
			// Mirrors PrintDoc_PrintPage without drawing. On page one it gives each column a
			// width, an x position and a sub page, and grows header and row heights to fit wrapped
			// text. It then walks the rows page by page, calling itself again from finally while
			// pages remain, and at the end records pageNo as totalPages. Callers reset the
			// counters afterwards.
			Int32 rowRenderFrom = this.rowPos;
			
			Int32 colWidth, rowHeight;
			DataGridViewColumn col;
			SizeF measureSize;

			Int32 y = e.MarginBounds.Top;
			Int32 x = e.MarginBounds.Left;
			try
			{
				if (this.pageNo == 1)
				{
					Int32 colSubPage = 0;
					Int32 iBound = 0;
					foreach(PrintDGVColumnInfo pCol in this.printOrderedColumns)
					{
						col = this.Columns[pCol.Index];
						
						if(this.fitToPageWidth)
						{
							// Reduces to col.Width × margin width ÷ totalWidth, rounded down.
							// Example: widths 100 and 300 on a 600 px margin become 150 and 450.
							colWidth = (int)Math.Floor((((double)col.Width / (double)this.totalWidth) * this.totalWidth) * ((double)e.MarginBounds.Width/(double)this.totalWidth));
						}
						else
						{
							colWidth = col.Width;
						}

						// No single column gets wider than the printable width.
						if(colWidth > e.MarginBounds.Width)
						{
							colWidth = e.MarginBounds.Width;
						}

                        if (!printWithDisplayedRowHeight)
                        {
                            // Header captions are measured wrapped to the column width, plus 2 px,
                            // and the tallest one sets headerHeight for every sub page.
                            measureSize = e.Graphics.MeasureString(col.HeaderText, col.InheritedStyle.Font, colWidth);
                            rowHeight = (int)measureSize.Height + 2;
                            if (rowHeight > this.headerHeight)
                            {
                                this.headerHeight = rowHeight;
                            }
                        }
                        
						pCol.Width = colWidth;
						pCol.DrawPos = x;
						pCol.SubPage = colSubPage;

						// The last column is shrunk to end at the right margin when its
						// MinimumWidth still fits there. Example: with a left margin of 50, a
						// width of 700 and columns of 300, 300 and 300, the third starts at x =
						// 650 and would end at 950. With a minimum width of 100 or less it becomes
						// 100 wide and stays on sub page 0.
						if (iBound == this.printOrderedColumns.Count - 1)
						{
							if(col.MinimumWidth + x <= e.MarginBounds.Width + e.MarginBounds.Left)
							{
								if(colWidth + x > e.MarginBounds.Width + e.MarginBounds.Left)
								{
									pCol.Width = colWidth = (e.MarginBounds.Width + e.MarginBounds.Left) - x;
								}
							}
						}

                        // A column that would cross the right margin starts a new sub page at the
                        // left margin, and the next column follows it there.
                        if (colWidth + x > e.MarginBounds.Width + e.MarginBounds.Left)
                        {
                            pCol.DrawPos = e.MarginBounds.Left;
                            colSubPage++;
                            pCol.SubPage = colSubPage;
                            x = (e.MarginBounds.Left) + colWidth;
                        }
                        else
                        {
                            x += colWidth;
                        }
						iBound++;
					}

					this.totalSubPages = colSubPage + 1;

					// Row heights grow to fit the tallest wrapped cell text plus 2 px. Only
					// columns on subPagePos, which is 0 here, are measured, so columns on later
					// sub pages do not affect row height.
					if (!printWithDisplayedRowHeight)
					{
						foreach (PrintDGVRowInfo rInfo in printRows)
						{
							foreach (PrintDGVColumnInfo cInfo in printOrderedColumns)
							{
								if(cInfo.SubPage == subPagePos)
								{
									measureSize = e.Graphics.MeasureString(
										Convert.ToString(
											rInfo.Row.Cells[cInfo.Index].Value),
											rInfo.Row.Cells[cInfo.Index].InheritedStyle.Font,
											cInfo.Width,
											strFormat);

									rowHeight = (int)measureSize.Height + 2;
									if (rowHeight > rInfo.Height)
									{
										rInfo.Height = rowHeight;
									}
								}
							}
						}
					}
				}

				#region Print

				while (rowRenderFrom <= this.printRows.Count - 1)
				{
					DataGridViewRow row = this.printRows[rowRenderFrom].Row;
					this.cellHeight = this.printRows[rowRenderFrom].Height;

					// Uses the same page-break test and sub-page stepping as PrintDoc_PrintPage,
					// so the page count matches what will be rendered.
					if (y + this.cellHeight >= e.MarginBounds.Height + e.MarginBounds.Top)
					{
						this.newPage = true;
						this.subPagePos++;

						if (this.subPagePos == this.totalSubPages)
						{
							this.subPagePos = 0;
							this.rowPos = rowRenderFrom;
						}

						this.pageNo++;
						e.HasMorePages = true;
						return;
					}

					if (this.newPage && this.ColumnHeadersVisible)
					{
						y = e.MarginBounds.Top;
						this.newPage = false;
						y += this.headerHeight;
					}


					y += this.cellHeight;
					rowRenderFrom++;
				}

				if (rowRenderFrom > 0 && this.subPagePos < this.totalSubPages)
				{
					this.newPage = true;
					this.subPagePos++;

					if (this.subPagePos == this.totalSubPages)
					{
						this.subPagePos = 0;
						this.rowPos = rowRenderFrom;
						e.HasMorePages = false;
					}
					else
					{
						this.pageNo++;
						e.HasMorePages = true;
						return;
					}
				}

				e.HasMorePages = false;
				return;

				#endregion
			}
			catch (Exception ex)
			{
				this.HandleError(ex);
				return;
			}
			finally
			{
				// Recursion takes the place of a loop, with each call handling one page. This also
				// runs after a caught error, and HasMorePages then decides whether to continue.
				if (e.HasMorePages)
				{
					this.DoPrintCalculations(e);
				}
				else
				{
					this.totalPages = this.pageNo;
				}
			}
		}

		/// <summary>
		/// Prints the page header.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void PrintHeader(PrintPageEventArgs e)
		{
			// The title goes above the top margin, left-aligned, 13 px plus its own height above
			// the margin. The print time is right-aligned on the same line.
			using (Font titleFont = new Font(this.Font, FontStyle.Bold))
			{
				e.Graphics.DrawString(printTitle, titleFont, Brushes.Black,
					e.MarginBounds.Left, (e.MarginBounds.Top -
					e.Graphics.MeasureString(printTitle, titleFont,
					e.MarginBounds.Width).Height - 13));

				String s = String.Format("Printed on {0} {1}",
					DateTime.Now.ToLongDateString(), DateTime.Now.ToShortTimeString());
				e.Graphics.DrawString(s, titleFont, Brushes.Black, e.MarginBounds.Left +
					(e.MarginBounds.Width - e.Graphics.MeasureString(s, titleFont,
					e.MarginBounds.Width).Width), e.MarginBounds.Top -
					e.Graphics.MeasureString(printTitle, titleFont,
					e.MarginBounds.Width).Height - 13);
			}
		}

		/// <summary>
		/// Prints the page column header.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="itm"></param>
		/// <param name="y"></param>
		protected virtual void PrintHeaderColumn(PrintPageEventArgs e, 
			PrintDGVColumnInfo itm, int y)
		{
			// Prints the header cell of one column: background, black border and the caption
			// centred with ellipsis. The text uses gradientTextColor with gradient headers and the
			// column's fore colour otherwise.
			DataGridViewColumn col = Columns[itm.Index];
			if(!useGradientHeaders)
				e.Graphics.FillRectangle(Brushes.LightGray, new Rectangle(itm.DrawPos, y, itm.Width, this.headerHeight));
			else
				TekenAchtergrond(e.Graphics, new Rectangle(itm.DrawPos, y, itm.Width, this.headerHeight));
			e.Graphics.DrawRectangle(Pens.Black	, new	Rectangle(itm.DrawPos, y, itm.Width, this.headerHeight));
			
			using(Brush cellBrush = new SolidBrush((useGradientHeaders)?this.gradientTextColor:col.InheritedStyle.ForeColor))
			{
				e.Graphics.DrawString(col.HeaderText, col.InheritedStyle.Font, cellBrush,
					new RectangleF(itm.DrawPos, y, itm.Width, this.headerHeight), this.strHeaderFormat);          
			}
		}

		/// <summary>
		/// Prints the specific cell within the grid.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="itm"></param>
		/// <param name="cell"></param>
		/// <param name="y"></param>
		/// <param name="cellBrush"></param>
		protected virtual void PrintCell(PrintPageEventArgs e, PrintDGVColumnInfo itm,
			DataGridViewCell cell, Int32 y, ref SolidBrush cellBrush)
		{
			// Runs the grid's CellFormatting logic on a clone of the cell's own style, so handlers
			// can change colours or the value for print without touching the on-screen cell.
			DataGridViewCellFormattingEventArgs cellFormat = new DataGridViewCellFormattingEventArgs(
				cell.ColumnIndex, cell.RowIndex, cell.Value, cell.ValueType, 
				(cell.Style != null) ? (DataGridViewCellStyle)cell.Style.Clone() : new DataGridViewCellStyle());
			
			this.OnCellFormatting(cellFormat);
           
			if (cellFormat.CellStyle != null)
			{
				Color cellColor;
				// Row colours apply when the formatted back colour is Window or Empty, using the
				// same row-index-modulo-count rule as on screen.
				if (rowsColorsCollection.Count > 0 &&
					(cellFormat.CellStyle.BackColor.Name == "Window" ||
					cellFormat.CellStyle.BackColor == Color.Empty))
				{
                    cellColor = rowsColorsCollection[cell.RowIndex % rowsColorsCollection.Count];
				}
				else
				{
					cellColor = cellFormat.CellStyle.BackColor;
				}

				// One brush is passed by ref and recoloured for each cell instead of a new brush
				// being made every time; the caller disposes it.
				if (cellBrush == null)
				{
					cellBrush = new SolidBrush(cellColor);
				}
				else if (cellBrush.Color != cellColor)
				{
					cellBrush.Color = cellColor;
				}

				e.Graphics.FillRectangle(cellBrush, new Rectangle(itm.DrawPos, y, itm.Width, this.cellHeight));
			}

           

            if (cellFormat.Value != null && !(cellFormat.Value is DBNull))
            {
                // The drawing style is chosen by the name of the column's type, so derived column
                // types whose names contain these strings print the same way.
                if (itm.Type.Name.Contains("DataGridViewTextBoxColumn") ||
                    itm.Type.Name.Contains("DataGridViewLinkColumn"))
                {
                    using (Brush cellBrush2 = new SolidBrush(cell.InheritedStyle.ForeColor))
                    {
						e.Graphics.DrawString(cellFormat.Value.ToString(), cell.InheritedStyle.Font, cellBrush2,
							new RectangleF(itm.DrawPos, y, itm.Width, this.cellHeight), this.strFormat);
                    }
                }
                else if (itm.Type.Name.Contains("DataGridViewButtonColumn"))
                {
					// The template button is resized to the cell and drawn into a bitmap, which is
					// then placed at the cell position.
					this.cellButton.Text = cellFormat.Value.ToString();
                    this.cellButton.Size = new Size(itm.Width, this.cellHeight);
                    using (Bitmap bmp = new Bitmap(cellButton.Width, cellButton.Height))
                    {
                        cellButton.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                        e.Graphics.DrawImage(bmp, new Point(itm.DrawPos, y));
                    }
                }
                else if (itm.Type.Name.Contains("DataGridViewCheckBoxColumn"))
                {
                    
                    // A 14 × 14 check box is centred on a white bitmap the size of the cell. Its
                    // Checked state comes from Convert.ToBoolean on the formatted value.
                    this.cellCheckBox.Size = new Size(14, 14);
					this.cellCheckBox.Checked = Convert.ToBoolean(cellFormat.Value);

                    using (Bitmap bmp = new Bitmap(itm.Width, this.cellHeight))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            g.FillRectangle(Brushes.White, new Rectangle(0, 0, bmp.Width, bmp.Height));
                            this.cellCheckBox.DrawToBitmap(bmp, new Rectangle(Math.Abs(bmp.Width - this.cellCheckBox.Width) / 2,
                                (bmp.Height - this.cellCheckBox.Height) / 2, cellCheckBox.Width, cellCheckBox.Height));
                        }
                        e.Graphics.DrawImage(bmp, new Point(itm.DrawPos, y));
                    }
                }
                else if (itm.Type.Name.Contains("DataGridViewComboBoxColumn"))
                {
                    // The combo box image is drawn first and the text over it, leaving 16 px free
                    // on the right for the drop-down button.
                    this.cellComboBox.Size = new Size(itm.Width, this.cellHeight);
                    using (Brush cellBrush2 = new SolidBrush(cell.InheritedStyle.ForeColor))
                    {
                        using (Bitmap bmp = new Bitmap(cellComboBox.Width, cellComboBox.Height))
                        {
                            this.cellComboBox.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                            e.Graphics.DrawImage(bmp, new Point(itm.DrawPos, y));
							e.Graphics.DrawString(cellFormat.Value.ToString(), cell.InheritedStyle.Font, cellBrush2, 
								new RectangleF(itm.DrawPos +1, y, itm.Width - 16, this.cellHeight), this.strFormatComboBox);
                        }
                    }
                }
                else if (itm.Type.Name.Contains("DataGridViewImageColumn"))
                {
                    // Images print centred at their natural size, taken from FormattedValue rather
                    // than from the formatted value above.
                    Rectangle cellBounds = new Rectangle(itm.DrawPos, y, itm.Width, this.cellHeight);
                    Size cellSize = ((Image)cell.FormattedValue).Size;

                    e.Graphics.DrawImage((Image)cell.FormattedValue,
                            new Rectangle(itm.DrawPos + (cellBounds.Width - cellSize.Width) / 2,
                            y + (cellBounds.Height - cellSize.Height) / 2, ((Image)cell.FormattedValue).Width, ((Image)cell.FormattedValue).Height));
                }
            }

			// The border is drawn last, so fills and images cannot cover it.
			e.Graphics.DrawRectangle(Pens.Black, new Rectangle(itm.DrawPos, y, itm.Width, this.cellHeight));
		}

		/// <summary>
		/// Prints the page footer.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void PrintFooter(PrintPageEventArgs e)
		{
			// The footer reads "page of total", for example "2 of 5", centred 31 px below the
			// bottom margin. totalPages must have been filled by DoPrintCalculations first.
			if (!this.printFooter)
				return;

			String printInfo = pageNo.ToString() + " of " + this.totalPages.ToString();

			e.Graphics.DrawString(
				printInfo,
				this.Font,
				Brushes.Black,
				e.MarginBounds.Left + (e.MarginBounds.Width -
				e.Graphics.MeasureString(printInfo, this.Font, e.MarginBounds.Width).Width) / 2,
				e.MarginBounds.Top + e.MarginBounds.Height + 31);
		}

        /// <summary>
        /// A row to print plus its print height, which starts at the on-screen row height and can
        /// only grow in DoPrintCalculations.
        /// </summary>
        protected class PrintDGVRowInfo
		{
			public PrintDGVRowInfo()
			{
			}

			public PrintDGVRowInfo(DataGridViewRow row)
			{
				this.Row = row;
				this.Height = row.Height;
			}

			public Int32 Height;
			public DataGridViewRow Row;
		}

		/// <summary>
		/// Print layout for one column: Type picks the cell renderer, Index finds cells in the
		/// grid, DisplayIndex sets the order, and DoPrintCalculations fills DrawPos, Width and
		/// SubPage.
		/// </summary>
		protected class PrintDGVColumnInfo : IComparable, IComparer, IComparer<PrintDGVColumnInfo>, IComparable<PrintDGVColumnInfo>
		{
			public PrintDGVColumnInfo()
			{

			}

			public PrintDGVColumnInfo(DataGridViewColumn col)
				: this()
			{
				this.Type = col.GetType();
				this.Index = col.Index;
				this.DisplayIndex = col.DisplayIndex;
			}

			public PrintDGVColumnInfo(DataGridViewColumn col, Int32 drawPos, Int32 width, Int32 subPage)
				: this(col)
			{
				this.DrawPos = drawPos;
				this.Width = width;
				this.SubPage = subPage;

			}

			public Int32 DrawPos, Width, Index, DisplayIndex, SubPage;
			public Type Type;

			#region IComparable Members

			public Int32 CompareTo(Object obj)
			{
				return this.Compare(this, obj);
			}

			#endregion

			#region IComparable<PrintDGVColumnInfo> Members

			public Int32 CompareTo(PrintDGVColumnInfo other)
			{
				return this.Compare(this, other);
			}

			#endregion

			#region IComparer<PrintDGVColumnInfo> Members

			public Int32 Compare(PrintDGVColumnInfo x, PrintDGVColumnInfo y)
			{
				return this.Compare((Object)x, (Object)y);
			}

			#endregion

			#region IComparer Members

			/// <summary>
			/// Null or DBNull items sort first. All other items are ordered by DisplayIndex, the
			/// on-screen column order.
			/// </summary>
			public Int32 Compare(Object x, Object y)
			{
				if (x == null || x is DBNull)
				{
					if (y == null || y is DBNull)
					{
						return 0;
					}
					else
						return -1;
				}
				else if (y == null || y is DBNull)
				{
					return 1;
				}

				return (Int32)((PrintDGVColumnInfo)x).DisplayIndex
					.CompareTo(((PrintDGVColumnInfo)y).DisplayIndex);
			}

			#endregion
		}
        #endregion

    }
}
