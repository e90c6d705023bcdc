using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using HelperLibrary;
using HelperLibrary.AdvControls;
using HelperLibrary.ExtendableHTMLGrid;
using HelperLibrary.GroupGridView;
using HelperLibrary.Keyboard;

namespace Examples
{
    /// <summary>
    /// HelperLibrary: its utilities, a scheduler run, then a form hosting its controls.
    /// </summary>
    public static class HelperLibraryExample
    {
        public static void Run(string[] args)
        {
            Utilities();
            Scheduler();
            Controls(args);
        }

        static void Utilities()
        {
        }

        static void Scheduler()
        {
        }

        static void Controls(string[] args)
        {
            // Optional arguments: seconds until the form closes by itself, and a PNG file that gets a
            // screen shot of the form just before.
            int seconds = args.Length > 0 ? int.Parse(args[0]) : 0;
            string shot = args.Length > 1 ? args[1] : null;

            var states = new DataTable("States");
            states.Columns.Add("Name");
            states.Columns.Add("Id");
            states.Columns.Add("Back");
            states.Columns.Add("Fore");
            states.Rows.Add("Open", "1", "C6EFCE", "006100");
            states.Rows.Add("Waiting", "2", "FFEB9C", "9C5700");
            states.Rows.Add("Closed", "3", "FFC7CE", "9C0006");

            var people = new DataTable("People");
            people.Columns.Add("Team");
            people.Columns.Add("Team_Color");
            people.Columns.Add("Team_ForeColor");
            people.Columns.Add("Name");
            people.Columns.Add("Name_Color");
            people.Rows.Add("Desk", "6495ED", "FFFFFF", "Ann", "");
            people.Rows.Add("Desk", "6495ED", "FFFFFF", "Bob", "FFEB9C");
            people.Rows.Add("Floor", "3CB371", "000000", "Cid", "");
            people.Rows.Add("Floor", "3CB371", "000000", "Dee", "FFC7CE");

            var form = new Form { Text = "HelperLibrary controls", ClientSize = new Size(1000, 560), Font = new Font("Tahoma", 8) };

            var status = new AdvComboBox { Location = new Point(8, 8), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            status.Fill(states, "Name", "Id", "Back", "Fore");
            status.SelectedItemTag = "2";
            var days = new AdvComboBox { Location = new Point(166, 8), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
            days.FillWithEnum<DayOfWeek>();
            var amount = new AdvTextBox { Location = new Point(324, 8), Width = 100, Numeric = true, AutoCorrectNumber = true, Text = "12.5" };
            var search = new AdvTextBox { Location = new Point(432, 8), Width = 150, RememberHistory = true };
            var error = new Label { Location = new Point(324, 32), AutoSize = true, ForeColor = Color.Red };
            amount.ErrorProviderMessage += (s, e) => error.Text = e.Message;

            var tabs = new AdvTabControl { Location = new Point(8, 56), Size = new Size(574, 220) };
            var grid = new AdvDataGridView { Dock = DockStyle.Fill, ColumnIDCaption = "Id", AllowUserToAddRows = false };
            grid.RowsColorsCollection.Add(Color.White);
            grid.RowsColorsCollection.Add(Color.FromArgb(235, 241, 250));
            grid.Columns.Add("Id", "Id");
            grid.Columns.Add("Name", "Name");
            var state = new AdvDataGridViewComboBoxColumn { Name = "State", HeaderText = "State", Width = 120 };
            ((AdvDataGridViewComboBoxCell)state.CellTemplate).Fill(states, "Name", "Id", "Back", "Fore");
            grid.Columns.Add(state);
            for (int i = 0; i < 6; i++)
            {
                int row = grid.Rows.Add(i + 1, new[] { "Eve", "Ann", "Dan", "Bob", "Fay", "Cid" }[i]);
                ((AdvDataGridViewComboBoxCell)grid.Rows[row].Cells["State"]).SelectedIndex = i % 3;
            }
            // Mono's column style carries no font of its own, and printing measures with it.
            foreach (DataGridViewColumn column in grid.Columns)
                column.DefaultCellStyle.Font = form.Font;
            grid.Error += (s, e) => error.Text = e.Tag.Message;
            var export = new Button { Text = "Export", Location = new Point(350, 284), AutoSize = true };
            export.Click += (s, e) => grid.ExportToCSVAndShowSaveFileDialog("Export", "states.csv");
            var preview = new Button { Text = "Preview", Location = new Point(350, 316), AutoSize = true };
            preview.Click += (s, e) => grid.Print(true, PrintPageOrientation.Auto, "States", true, true, true, false);
            var groups = new GroupGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            groups.BindData(people, "Team");
            var gridPage = new TabPage("Grid");
            var groupsPage = new TabPage("Groups");
            var lockedPage = new TabPage("Locked") { Enabled = false };
            gridPage.Controls.Add(grid);
            groupsPage.Controls.Add(groups);
            tabs.TabPages.AddRange(new[] { gridPage, groupsPage, lockedPage });

            var picker = new AdvDateTimePicker { Location = new Point(8, 284), Format = AdvDateTimePicker.DateTimePickerFormat.ShortDateTime };
            picker.MinDate = new DateTime(2020, 1, 1);
            picker.MaxDate = new DateTime(2030, 12, 31);
            picker.Value = new DateTime(2024, 5, 17, 9, 30, 0);

            var buttons = new AdvFlowLayoutPanel { Location = new Point(600, 8), Size = new Size(392, 32) };
            var views = new ViewMap { Location = new Point(600, 48), Size = new Size(392, 504) };
            var keyboard = new KeyboardControl { KeyboardType = KeyboardControl.KeyboardTypes.QwertyBasicKeyPad };
            keyboard.KeyboardKeyClick += (s, e) => HelperMethods.SendKeyStrokes(keyboard, e.KeyboardKey);

            var flow = new FlowLayoutPanel();
            var images = new CompoundImageList();
            var icon = new Bitmap(64, 64);
            var badge = new Bitmap(24, 24);
            // Mono gives a new bitmap a resolution of 0, which Resize and DrawReflection copy.
            icon.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(icon))
                ExtendedGraphics.FillRoundRectangle(g, Brushes.SteelBlue, 4, 4, 56, 56, 12);
            using (Graphics g = Graphics.FromImage(badge))
                g.FillEllipse(Brushes.OrangeRed, 0, 0, 23, 23);
            Bitmap badged = images.GetOrAddItem("badged", icon, badge);
            foreach (Bitmap image in new[] { badged, images.GetOrAddItem("grey", badged, true),
                images.GetOrAddItem("flipped", badged, FlipMode.Horizontal), CompoundImageItem.Rotate(badged, 90),
                CompoundImageItem.Resize(badged, 50), CompoundImageItem.DrawReflection(badged, Color.White, 96) })
                flow.Controls.Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize });
            var html = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
            var content = new List<IExtendableHTMLContent>();
            foreach (DataRow r in states.Rows)
            {
                var c = new CommonHTMLContent { Id = Convert.ToInt32(r["Id"]) };
                c.Contents["Name"] = (string)r["Name"];
                c.Contents["Back"] = (string)r["Back"];
                content.Add(c);
            }
            var adapter = new CommonHTMLAdapter("<b>{$Name}</b> <i>#{$Back}</i>");
            adapter.ClientSideFields.Add("Name");
            html.Text = new ExtendableHTMLGrid { GridAdapter = adapter }.BindGridData(content).Replace("><", ">\r\n<");

            views.AddView("Keys", keyboard);
            views.AddView("Images", flow);
            views.AddView("HTML", html);
            foreach (string key in new[] { "Keys", "Images", "HTML" })
            {
                var b = new Button { Text = key, AutoSize = true };
                b.Click += (s, e) => views.SelectView(key);
                buttons.Controls.Add(b);
            }
            var dataSet = new Button { Text = "Data set", AutoSize = true };
            dataSet.Click += (s, e) => DataSetForm.Show(new DataSet { Tables = { states.Copy(), people.Copy() } });
            buttons.Controls.Add(dataSet);
            views.SelectView("Keys");

            form.Controls.AddRange(new Control[] { status, days, amount, search, error, tabs, picker, export, preview, buttons, views });
            ControlEx.StaticAdjustAmpersandToControlText(form);
            if (seconds > 0)
            {
                var timer = new Timer { Interval = seconds * 1000 };
                timer.Tick += (s, e) =>
                {
                    Rectangle area = form.RectangleToScreen(form.ClientRectangle);
                    if (shot != null)
                        using (var bmp = new Bitmap(area.Width, area.Height))
                        {
                            using (Graphics g = Graphics.FromImage(bmp))
                                g.CopyFromScreen(area.Location, Point.Empty, area.Size);
                            bmp.Save(shot, ImageFormat.Png);
                            shot = null;
                        }
                    // Dialogs opened from the form close first, one a tick, the form last.
                    timer.Interval = 100;
                    Application.OpenForms[Application.OpenForms.Count - 1].Close();
                };
                timer.Start();
            }
            Application.Run(form);
        }
    }
}
