/*
 * UI tests for AdvDataGridView, its combo-box column, GroupGridView and DataSetForm. Each control
 * is shown in a real form through Ui.Show, and header clicks or key presses are raised by calling
 * the control's protected event methods through reflection. Results are read back from cell
 * values, row properties and pixels drawn into a bitmap. The tests run one at a time in the shared
 * UI collection, and the DataSetForm test drives its dialog from a timer that ticks while the
 * dialog runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using HelperLibrary;
using HelperLibrary.GroupGridView;
using Xunit;

namespace Tests.HelperLibrary
{
    /// <summary>
    /// Windows Forms controls share Mono's one X connection and message loop, so every test that
    /// shows one runs in this collection.
    /// </summary>
    [CollectionDefinition("HelperLibrary UI", DisableParallelization = true)]
    public class UiCollection
    {
    }

    /// <summary>
    /// Helpers that show a control, fake user input and read back what the grid holds or draws.
    /// </summary>
    static class Ui
    {
        /// <summary>Shows the control in a form, runs the check, and closes the form.</summary>
        public static void Show(Control control, Action check)
        {
            // The fixed client size gives the grid room to lay out its header and several rows.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            {
                form.Controls.Add(control);
                form.Show();
                // Pending messages are handled so that layout and handle creation finish before
                // the check reads the grid.
                Application.DoEvents();
                check();
            }
        }

        /// <summary>Raises a protected event method, as the window's own message would.</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            MethodInfo m = null;
            // The search walks up from the control's own type and stops at the first type that
            // declares the method, so the method must exist somewhere in that chain.
            for (Type t = control.GetType(); m == null; t = t.BaseType)
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            m.Invoke(control, new object[] { e });
        }

        public static void ClickHeader(DataGridView grid, int column)
        {
            // Row index -1 marks the column header, and the click lands 5 pixels into it.
            Raise(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(column, -1, 5, 5,
                new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
        }

        public static string Column(DataGridView grid, int column)
        {
            // The new-row placeholder is skipped and null values become empty strings, so a column
            // reads as a comma-joined list such as "a,b,c".
            return string.Join(",", grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => Convert.ToString(r.Cells[column].Value)));
        }

        /// <summary>The pixel just above the middle of the header's sort arrow: the arrow colour when it points down.</summary>
        public static Color DownArrowPixel(DataGridView grid, int column)
        {
            using (var bmp = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                Rectangle header = grid.GetCellDisplayRectangle(column, -1, false);
                // The pixel is 10 pixels left of the header's right edge and one pixel above its
                // middle.
                return bmp.GetPixel(header.Right - 10, header.Top + header.Height / 2 - 1);
            }
        }

        /// <summary>
        /// Three states, each with a display name, an id and back and fore colours written as hex
        /// strings.
        /// </summary>
        public static DataTable States()
        {
            var states = new DataTable("States");
            states.Columns.Add("Name");
            states.Columns.Add("Id");
            states.Columns.Add("Back");
            states.Columns.Add("Fore");
            states.Rows.Add("Open", "1", "C6EFCE", "006100");
            states.Rows.Add("Waiting", "2", "FFEB9C", "9C5700");
            states.Rows.Add("Closed", "3", "FFC7CE", "9C0006");
            return states;
        }
    }

    [Collection("HelperLibrary UI")]
    public class GridControlsTests
    {
        class Mapped
        {
            public string MappedColumnName { get; set; }
        }

        static AdvDataGridView Grid(params object[][] rows)
        {
            // No new-row line and no row headers, so only the added rows exist and the cell
            // rectangles start at the grid's left edge.
            var grid = new AdvDataGridView { AllowUserToAddRows = false, RowHeadersVisible = false };
            grid.Columns.Add("Id", "Id");
            grid.Columns.Add("Name", "Name");
            foreach (object[] row in rows)
                grid.Rows.Add(row);
            return grid;
        }

        [Fact]
        public void HeaderClicks_SortByRowId_AscendingThenDescending_WithStripesAndArrow()
        {
            var grid = Grid(new object[] { 1, "b" }, new object[] { 2, "c" }, new object[] { 3, "a" });
            // The Id column is named as the row id column for this sort.
            grid.ColumnIDCaption = "Id";
            // Two row colours, which the drawn rows show in turn: the first row red and the second
            // blue.
            grid.RowsColorsCollection.Add(Color.Red);
            grid.RowsColorsCollection.Add(Color.Blue);

            Ui.Show(grid, () =>
            {
                // Column 1 is Name: the first click sorts it ascending to a,b,c and the second
                // reverses it to c,b,a.
                Ui.ClickHeader(grid, 1);
                Assert.Equal("a,b,c", Ui.Column(grid, 1));
                Assert.Equal(SortOrder.Ascending, grid.SortOrder);
                Ui.ClickHeader(grid, 1);
                Assert.Equal("c,b,a", Ui.Column(grid, 1));
                Assert.Equal(SortOrder.Descending, grid.SortOrder);

                // Clearing the current cell keeps the selection highlight off the first row, so
                // its own colour is drawn.
                grid.CurrentCell = null;
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    Rectangle first = grid.GetCellDisplayRectangle(1, 0, false), second = grid.GetCellDisplayRectangle(1, 1, false);
                    // Each cell is sampled three pixels in from its bottom-right corner.
                    Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(first.Right - 3, first.Bottom - 3).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(second.Right - 3, second.Bottom - 3).ToArgb());
                }
                Assert.Equal(Color.FromArgb(21, 66, 139).ToArgb(), Ui.DownArrowPixel(grid, 1).ToArgb());
            });
        }

        [Fact]
        public void HeaderClicks_WithoutRowId_SortFirstClickAscending_AndKeepTheLastColumnAsTieBreaker()
        {
            // This grid has no row id column; it has a name, a sorting list and columns tagged
            // with their mapped names.
            var grid = Grid(new object[] { "B", "x" }, new object[] { "A", "y" }, new object[] { "B", "a" }, new object[] { "A", "b" });
            grid.Name = "people";
            grid.ColumnSortingList = new List<ColumnSorting>();
            foreach (DataGridViewColumn column in grid.Columns)
                column.Tag = new Mapped { MappedColumnName = column.Name };
            // The two-column comparer reads each row's raw values from the Tag field of its cells' tags.
            foreach (DataGridViewRow row in grid.Rows)
                foreach (DataGridViewCell cell in row.Cells)
                    cell.Tag = new Item(null, new object[] { row.Cells[0].Value, row.Cells[1].Value });

            Ui.Show(grid, () =>
            {
                // Trace: a click on Id gives A,A,B,B; a click on Name gives a,b,x,y; a second
                // click on Id flips Id to descending, with Name ascending as the tie-breaker,
                // giving Ba,Bx,Ab,Ay.
                Ui.ClickHeader(grid, 0);
                Assert.Equal("A,A,B,B", Ui.Column(grid, 0));
                Assert.Equal(SortOrder.Ascending, grid.SortOrder);
                Ui.ClickHeader(grid, 1);
                Assert.Equal("a,b,x,y", Ui.Column(grid, 1));
                Ui.ClickHeader(grid, 0);
                Assert.Equal("Ba,Bx,Ab,Ay", string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => "" + r.Cells[0].Value + r.Cells[1].Value)));
                // The sorting list records both columns with their last directions, Id first.
                Assert.Equal(new[] { "Id Descending", "Name Ascending" }, grid.ColumnSortingList.Select(c => c.ColumnName + " " + c.Direction));
            });
        }

        [Fact]
        public void HeaderClicks_OnBoundGrid_SortThroughTheDataSource()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name");
            table.Rows.Add(1, "b");
            table.Rows.Add(2, "c");
            table.Rows.Add(3, "a");
            var grid = new AdvDataGridView { AllowUserToAddRows = false };

            Ui.Show(grid, () =>
            {
                // The table is bound after the form is shown, and the header clicks then reorder
                // the rows through the bound source.
                grid.DataSource = table;
                Ui.ClickHeader(grid, 1);
                Assert.Equal("a,b,c", Ui.Column(grid, 1));
                Ui.ClickHeader(grid, 1);
                Assert.Equal("c,b,a", Ui.Column(grid, 1));
                Assert.Equal(SortOrder.Descending, grid.SortOrder);
                Assert.Equal(Color.FromArgb(21, 66, 139).ToArgb(), Ui.DownArrowPixel(grid, 1).ToArgb());
            });
        }

        [Fact]
        public void ExportToCSV_WritesQuotedVisibleColumns()
        {
            // The hidden column must be left out, embedded quotes doubled and a null cell written
            // as "".
            var grid = Grid(new object[] { 1, "Ann \"A\"" }, new object[] { 2, null });
            grid.Columns.Add("Hidden", "Hidden");
            grid.Columns["Hidden"].Visible = false;
            string file = Path.GetTempFileName();
            try
            {
                grid.ExportToCSV(file);
                // The expected text uses the platform's line ending in place of CRLF.
                Assert.Equal("\"Id\",\"Name\"\r\n\"1\",\"Ann \"\"A\"\"\"\r\n\"2\",\"\"\r\n".Replace("\r\n", Environment.NewLine),
                    File.ReadAllText(file, Encoding.UTF8));
            }
            finally
            {
                File.Delete(file);
            }
            // An empty grid refuses the export with a plain Exception, even when the target is a
            // stream.
            Assert.Equal("There is no data to export.", Assert.Throws<Exception>(() => Grid().ExportToCSV(new MemoryStream())).Message);
        }

        [Fact]
        public void ComboColumn_FilledFromTable_FindsItsEntryByValueOrDisplayedText()
        {
            var column = new AdvDataGridViewComboBoxColumn { Name = "State" };
            ((AdvDataGridViewComboBoxCell)column.CellTemplate).Fill(Ui.States(), "Name", "Id", "Back", "Fore");
            var grid = new AdvDataGridView { AllowUserToAddRows = false };
            grid.Columns.Add(column);
            grid.Rows.Add();
            grid.Rows.Add();

            Ui.Show(grid, () =>
            {
                var tagged = (AdvDataGridViewComboBoxCell)grid.Rows[0].Cells[0];
                // Setting the tag "3" selects Closed, the third entry, at index 2, whose back
                // colour comes from its hex string.
                tagged.SelectedItemTag = "3";
                var item = (Item)tagged.SelectedItem;
                Assert.Equal(("Closed", "3", 2), ((string)item.Value, (string)item.Tag, tagged.SelectedIndex));
                Assert.Equal(Color.FromArgb(255, 0xFF, 0xC7, 0xCE), item.BackColor);

                // A pick in the drop-down stores the entry's text.
                var edited = (AdvDataGridViewComboBoxCell)grid.Rows[1].Cells[0];
                // Setting the displayed text "Waiting" selects index 1, whose tag is "2".
                edited.Value = "Waiting";
                Assert.Equal(1, edited.SelectedIndex);
                Assert.Equal("2", edited.SelectedItemTag);
            });
        }

        [Fact]
        public void GroupGridView_AddsAColouredHeaderRowPerGroup()
        {
            // A column named with a _Color or _ForeColor suffix holds the colours for the column
            // of that name.
            var people = new DataTable();
            people.Columns.Add("Team");
            people.Columns.Add("Team_Color");
            people.Columns.Add("Team_ForeColor");
            people.Columns.Add("Name");
            people.Columns.Add("Name_Color");
            people.Rows.Add("Desk", "6495ED", "FFFFFF", "Ann", "");
            people.Rows.Add("desk", "6495ED", "FFFFFF", "Bob", "FFEB9C");
            people.Rows.Add("", "", "", "Cid", "");
            var groups = new GroupGridView { AllowUserToAddRows = false };

            Ui.Show(groups, () =>
            {
                // Trace: "Desk" and "desk" form one group named with its first spelling, the empty
                // team goes to "Ungrouped", and each group begins with a header row.
                groups.BindData(people, "Team");
                var rows = groups.Rows.Cast<GroupGridRow>().ToList();
                Assert.Equal(new[] { "Desk*", "Desk", "Desk", "Ungrouped*", "Ungrouped" },
                    rows.Select(r => r.GroupName + (r.IsGroupRow ? "*" : "")));
                // The column used for grouping is hidden after binding.
                Assert.False(groups.Columns["Team"].Visible);
                // The header row takes its colours from the group's Team_Color and Team_ForeColor
                // values.
                Assert.Equal((Color.FromArgb(0x64, 0x95, 0xED), Color.FromArgb(255, 255, 255)), (rows[0].BackColor, rows[0].ForeColor));
                // rows[2] is Bob, whose Name cell takes its back colour from Name_Color.
                Assert.Equal(Color.FromArgb(0xFF, 0xEB, 0x9C), rows[2].Cells["Name"].Style.BackColor);

                groups.CurrentCell = rows[0].Cells["Name"];
                // A group header row does not enter edit mode.
                Assert.False(groups.BeginEdit(false));

                // A second bind makes the columns again and hides the group column again.
                groups.BindData(people, "Team");
                Assert.False(groups.Columns["Team"].Visible);

                // Binding no table clears the rows even when the columns stay.
                groups.AutoGenerateColumns = false;
                groups.BindData(null, "Team");
                // No rows remain while the columns are kept.
                Assert.Equal((0, true), (groups.Rows.Count, groups.Columns.Count > 0));
            });
        }

        [Fact]
        public void DataSetForm_ShowsTheFirstTable_SortsByHeader_AndHighlightsMatches()
        {
            var set = new DataSet();
            // Zones comes first and has no rows; the check expects the dialog to show States.
            set.Tables.Add("Zones").Columns.Add("Zone");
            set.Tables.Add(Ui.States());

            var seen = new List<string>();
            // The checks run from timer ticks on the UI thread while DataSetForm.Show runs; the
            // assertions after Show rely on a tick having closed the dialog.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // An error shows a message box over the dialog; it is closed and recorded.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is DataSetForm)).ToList())
                {
                    seen.Add(box.Text);
                    box.Close();
                }
                var form = Application.OpenForms.OfType<DataSetForm>().FirstOrDefault();
                if (form == null)
                    return;
                // The timer stops once the dialog is found, so the checks run only once.
                timer.Stop();
                try
                {
                    var grid = form.Controls.OfType<AdvDataGridView>().Single();
                    var search = form.Controls.OfType<TextBox>().Single();
                    seen.Add(((DataTable)grid.DataSource).TableName);
                    // Column 0 of States is Name, which a header click sorts to
                    // Closed,Open,Waiting.
                    Ui.ClickHeader(grid, 0);
                    seen.Add(Ui.Column(grid, 0));
                    // Return in the search box marks matching cells in gold; only Closed contains
                    // "ose".
                    search.Text = "ose";
                    Ui.Raise(search, "OnKeyDown", new KeyEventArgs(Keys.Return));
                    seen.Add(string.Join(",", grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>())
                        .Where(c => c.Style.BackColor == Color.Gold).Select(c => c.Value)));
                }
                catch (Exception ex)
                {
                    // An exception is recorded as text, so it shows up in the final assertion
                    // instead of being lost in the message loop.
                    seen.Add(ex.ToString());
                }
                finally
                {
                    // Closing in finally lets Show return even after a failure.
                    form.Close();
                }
            };
            timer.Start();
            DataSetForm.Show(set);
            timer.Dispose();

            Assert.Equal(new[] { "States", "Closed,Open,Waiting", "Closed" }, seen);
        }
    }
}
