/*
 * Drives the input controls through their properties and through simulated mouse and key events,
 * mostly inside Ui.Show callbacks. It checks what the controls select, correct, raise or paint.
 * Keys on a KeyboardControl are found by scanning its area in 4-pixel steps with GetHitLocation,
 * then pressed by raising mouse down and up at the found point. The Collection attribute places
 * this class in a named xunit collection, and tests within one collection do not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using HelperLibrary;
using HelperLibrary.AdvControls;
using HelperLibrary.Keyboard;
using Xunit;

namespace Tests.HelperLibrary
{
    [Collection("HelperLibrary UI")]
    public class InputControlsTests
    {
        /// <summary>Finds the key by hit-testing and presses it with the mouse.</summary>
        static void Press(KeyboardControl keyboard, string text)
        {
            // The grid starts at 2 and steps by 4, so a key smaller than about 4 pixels on either
            // side could be missed, and the helper would then throw.
            for (int y = 2; y < keyboard.Height; y += 4)
                for (int x = 2; x < keyboard.Width; x += 4)
                {
                    KeyboardKey key = keyboard.GetHitLocation(new Point(x, y));
                    // The first hit in row order wins, so if two keys share a text the topmost,
                    // then leftmost, one is pressed.
                    if (key != null && key.Text == text)
                    {
                        // Raising down and then up at the same point makes one full click.
                        Ui.Raise(keyboard, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                        Ui.Raise(keyboard, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                        return;
                    }
                }
            throw new ArgumentException("no key " + text);
        }

        [Fact]
        public void AdvComboBox_FilledFromTable_SelectsByTagOrValue_AndPaintsTheEntryColour()
        {
            var combo = new AdvComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            // Fill takes the display column, the tag column, and the back and fore colour columns
            // from the table.
            combo.Fill(Ui.States(), "Name", "Id", "Back", "Fore");

            Ui.Show(combo, () =>
            {
                // Setting the tag selects the matching entry and applies that entry's back colour
                // to the combo itself.
                combo.SelectedItemTag = 2;
                Assert.Equal("Waiting", combo.SelectedItemName);
                Assert.Equal(Color.FromArgb(255, 0xFF, 0xEB, 0x9C), combo.BackColor);
                combo.SelectedItemName = "Closed";
                Assert.Equal("3", combo.SelectedItemTag);
                // An unknown name clears the selection to index -1 rather than throwing.
                combo.SelectedItemName = "none";
                Assert.Equal(-1, combo.SelectedIndex);

                using (var bmp = new Bitmap(40, 20))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    AdvComboBox.AdvDrawItem(combo.Items[0], Color.White, Color.Black, Color.White,
                        new DrawItemEventArgs(g, combo.Font, new Rectangle(0, 0, 40, 20), 0, DrawItemState.None));
                    // The gradient ends in the entry's own colour at the bottom.
                    Color bottom = bmp.GetPixel(38, 19);
                    // The summed channel differences allow a tolerance of 6 for gradient rounding
                    // on the last row.
                    Assert.InRange(Math.Abs(bottom.R - 0xC6) + Math.Abs(bottom.G - 0xEF) + Math.Abs(bottom.B - 0xCE), 0, 6);
                }
            });
        }

        [Fact]
        public void AdvComboBox_FillWithEnum_SelectsTheFirstEntryOrTheGivenOne()
        {
            var combo = new AdvComboBox();
            Ui.Show(combo, () =>
            {
                // Without an argument the first enum value is selected, and Sunday is 0.
                combo.FillWithEnum<DayOfWeek>();
                Assert.Equal((0, 0), (combo.SelectedIndex, (int)combo.SelectedItemTag));
                // Refilling replaces the items instead of appending, so the count stays at 7. The
                // given value becomes the selection, and Friday is 5.
                combo.FillWithEnum<DayOfWeek>(DayOfWeek.Friday);
                Assert.Equal(7, combo.Items.Count);
                Assert.Equal(5, combo.SelectedItemTag);
            });
        }

        [Fact]
        public void ListControls_ShowItemsWhoseValueIsNotFormattable()
        {
            // With formatting on, the list formats each item with the format string G, and the
            // item must still show its name "May".
            var list = new ListBox { FormattingEnabled = true, FormatString = "G" };
            Assert.Equal("May", list.GetItemText(new Item<string, int?>("May", 5)));
            // With a null name, the formatted text is null.
            Assert.Null(new Item<string, int?>(null, 5).ToString("G", null));
        }

        [Fact]
        public void AdvDateTimePicker_KeepsValueWithinMinMax_AllowsNull_AndOffersTheDaysOfTheMonth()
        {
            // The custom format decides what ValueText shows below.
            var picker = new AdvDateTimePicker { Format = AdvDateTimePicker.DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm" };
            var errors = new List<Exception>();
            // Any error raised during the steps is collected, and the list must be empty at the
            // end.
            picker.ErrorOccurred += (s, e) => errors.Add(e.Error);

            Ui.Show(picker, () =>
            {
                picker.MinDate = new DateTime(2020, 1, 1);
                picker.MaxDate = new DateTime(2030, 12, 31);
                // Values outside MinDate to MaxDate are clamped to the nearest bound, not
                // rejected.
                picker.Value = new DateTime(2019, 6, 1);
                Assert.Equal(new DateTime(2020, 1, 1), picker.Value);
                picker.Value = new DateTime(2031, 1, 1);
                Assert.Equal(new DateTime(2030, 12, 31), picker.Value);
                picker.Value = new DateTime(2024, 2, 10, 9, 5, 0);
                Assert.Equal("10.02.2024 09:05", picker.ValueText);
                // The year part box txtYear follows the value.
                Assert.Equal("2024", picker.txtYear.Text);

                // With the day part selected, the drop-down lists every day of the value's month.
                // That month has 29 days, giving 29 entries, the last formatted as "Day: 29".
                picker.SelectedDateTimePart = AdvDateTimePicker.DateTimeParts.Day;
                var days = new List<string>();
                picker.FormattingDropDownText += (s, e) => days.Add(e.Text);
                picker.PopulateDropDownList();
                Assert.Equal(29, days.Count);
                Assert.Equal("Day: 29", days.Last());

                // The date key pad sits somewhere inside the picker and is found by walking all
                // descendants. Single fails unless there is exactly one.
                KeyboardControl datePad = Descendants(picker).OfType<KeyboardControl>()
                    .Single(k => k.KeyboardType == KeyboardControl.KeyboardTypes.DateKeyPad);
                // Pressing Tomorrow sets the date to one day after today, and only the date part
                // is compared.
                Press(datePad, "Tomorrow");
                Assert.Equal(DateTime.Today.AddDays(1), picker.Value.Value.Date);

                // With AllowNull on, null is accepted. After it is turned off, assigning null
                // still leaves a non-null value.
                picker.Value = null;
                Assert.Null(picker.Value);
                picker.AllowNull = false;
                picker.Value = null;
                Assert.NotNull(picker.Value);
            });
            Assert.Empty(errors);
        }

        static IEnumerable<Control> Descendants(Control control)
        {
            // The recursion lists each child before that child's own descendants, depth first.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        [Fact]
        public void KeyboardControl_KeyClickRaisesItsEvent_AndShiftAppliesToTheNextKeyOnly()
        {
            // The size gives the QWERTY layout enough room for each key to be caught by the
            // 4-pixel hit scan.
            var keyboard = new KeyboardControl { KeyboardType = KeyboardControl.KeyboardTypes.QwertyBasicKeyPad, Size = new Size(600, 240) };
            var typed = new List<string>();
            keyboard.KeyboardKeyClick += (s, e) =>
            {
                // Only normal keys are recorded, so Shift and Caps Lock never appear in typed.
                if (e.KeyboardKey.KeyType == KeyboardControl.AdvancedKeyType.Normal)
                    typed.Add(HelperMethods.GetKeyStrokes(keyboard, e.KeyboardKey));
            };

            Ui.Show(keyboard, () =>
            {
                Press(keyboard, "q");
                // Shift applies to the next key only: w becomes W, and the flag is cleared again
                // before e.
                Press(keyboard, "Shift");
                Assert.True(keyboard.IsShiftPressed);
                Press(keyboard, "w");
                Press(keyboard, "e");
                Assert.False(keyboard.IsShiftPressed);
                // Caps Lock stays on across keys, so both r and t come out in upper case.
                Press(keyboard, "Caps Lock");
                Press(keyboard, "r");
                Press(keyboard, "t");
            });
            Assert.Equal(new[] { "q", "W", "e", "R", "T" }, typed);
        }

        [Fact]
        public void AdvTabControl_DoesNotSelectADisabledPage()
        {
            var tabs = new AdvTabControl();
            TabPage open = new TabPage("Open"), locked = new TabPage("Locked") { Enabled = false }, other = new TabPage("Other");
            tabs.TabPages.AddRange(new[] { open, locked, other });

            Ui.Show(tabs, () =>
            {
                // Selecting a disabled page leaves the selection where it was, here on the first
                // page.
                tabs.SelectedTab = locked;
                Assert.Same(open, tabs.SelectedTab);
                tabs.SelectedTab = other;
                Assert.Same(other, tabs.SelectedTab);
            });
        }

        /// <summary>
        /// This subclass exposes the protected OnKeyUp so a test can simulate pressing Return.
        /// </summary>
        class SearchBox : AdvTextBox
        {
            public void Enter()
            {
                OnKeyUp(new KeyEventArgs(Keys.Return));
            }
        }

        [Fact]
        public void AdvTextBox_CorrectsNonNumbers_ReportsTheError_AndRemembersSearches()
        {
            var messages = new List<string>();
            var amount = new AdvTextBox { Text = "12.5", Numeric = true, AutoCorrectNumber = true };
            amount.ErrorProviderMessage += (s, e) => messages.Add(e.Message);
            // AutoCorrectNumber reverts to the last valid number. The message event fires with the
            // error text and then with null after the correction.
            amount.Text = "12.5x";
            Assert.Equal("12.5", amount.Text);
            Assert.Equal(new[] { "Not a valid Number.", null }, messages);

            var search = new SearchBox { RememberHistory = true, Text = "Ann" };
            // Entering the same text twice keeps one history entry, and whitespace-only text is
            // not stored.
            search.Enter();
            search.Enter();
            search.Text = "  ";
            search.Enter();
            Assert.Equal(new[] { "Ann" }, search.AutoCompleteCustomSource.Cast<string>());
        }

        [Fact]
        public void ControlEx_GivesEachControlAnUnusedShortcutLetter()
        {
            var panel = new AdvFlowLayoutPanel();
            panel.Controls.AddRange(new Control[] { new Button { Text = "Save" }, new Label { Text = "Search" },
                new CheckBox { Text = "&Open" }, new RadioButton { Text = "Stop" }, new TextBox { Text = "Skip" } });

            // Each control gets the first letter of its text not yet used as a shortcut. Save
            // takes S, Search falls to e, Open keeps its existing &O, and Stop falls to t. The
            // TextBox is left unchanged.
            ControlEx.StaticAdjustAmpersandToControlText(panel);

            Assert.Equal(new[] { "&Save", "S&earch", "&Open", "S&top", "Skip" }, panel.Controls.Cast<Control>().Select(c => c.Text));
        }

        [Fact]
        public void ViewMap_ShowsOnlyTheSelectedView()
        {
            var views = new ViewMap();
            Control grid = new Label(), keys = new Label();
            views.AddView("grid", grid);
            views.AddView("keys", keys);

            Ui.Show(views, () =>
            {
                // Selecting a view hides every other view.
                views.SelectView("keys");
                Assert.Equal((false, true), (grid.Visible, keys.Visible));
                // Setting CurKey switches views just as SelectView does.
                views.CurKey = "grid";
                Assert.Equal((true, false), (grid.Visible, keys.Visible));
                // An unknown key hides all views but is still stored as CurKey.
                views.SelectView("none");
                Assert.Equal((false, false, "none"), (grid.Visible, keys.Visible, views.CurKey));
                // A view added again under a used key takes the place of the earlier one.
                Control newGrid = new Label();
                views.AddView("grid", newGrid);
                // Ordering puts keys last, so the check does not depend on control order. The
                // earlier grid label is no longer among the controls.
                Assert.Equal(new[] { newGrid, keys }, views.Controls.Cast<Control>().OrderBy(c => c == keys));
            });
        }
    }
}
