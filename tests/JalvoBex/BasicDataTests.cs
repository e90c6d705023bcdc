/*
 * Checks the BasicData record types against tables and values built in memory, with no database.
 * Rows are mapped into records through ToList or LoginCheckItem.Create, and each test then asserts
 * the derived properties: display names, status texts, comment building and parsing, default
 * return times, relative date names, format parsing, organization filtering, custom column mapping
 * and roll call sort order. Every test creates its own objects, so they don't depend on one
 * another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobalLibrary;
using HelperLibrary;
using JalvoBex;
using JalvoBex.BasicData;
using Xunit;

namespace Tests.JalvoBex
{
    public class BasicDataTests
    {
        [Fact]
        public void ServerUserStatusRows_BecomeRecords_ThroughDataTableEx()
        {
            var table = new DataTable();
            // The column names line up with BDUsersStatuses property names, which is how each cell
            // is meant to reach its property.
            table.Columns.Add("ContactSys", typeof(int));
            table.Columns.Add("FirstName", typeof(string));
            table.Columns.Add("LastName", typeof(string));
            table.Columns.Add("GroupSysList", typeof(string));
            table.Columns.Add("StatusTypeSys", typeof(int));
            table.Columns.Add("DateReturning", typeof(DateTime));
            table.Columns.Add("RollCallStatus", typeof(int));
            table.Rows.Add(12, "Ann", "Lee", "3| 7", 2, DateTime.Today.AddDays(1), 1);
            // The second row leaves every optional cell DBNull, to check how each derived property
            // copes with missing values.
            table.Rows.Add(13, "Bob", DBNull.Value, DBNull.Value, 1, DBNull.Value, DBNull.Value);

            // Both rows must come back from ToList with false as its flag, including the one full
            // of DBNull.
            var users = table.ToList<BDUsersStatuses>(false);

            Assert.Equal(2, users.Count);
            // Names are derived both ways: last name, comma, first name, and first name, space,
            // last name.
            Assert.Equal((12, "Lee, Ann", "Ann Lee"), (users[0].ContactSys, users[0].LastNameFirstName, users[0].FirstNameLastName));
            // The group list text is parsed into the numbers 3 and 7, in that order.
            Assert.Equal(new[] { 3, 7 }, users[0].GroupSysCollection);
            // A returning date one day ahead is named Tomorrow; StartsWith allows for any text
            // after that word.
            Assert.StartsWith("Tomorrow", users[0].DateReturningText);
            // A roll call status of 1 reads as PRESENT.
            Assert.Equal("PRESENT", users[0].RollCallStatusText);
            // With no last name, LastNameFirstName is just the first name with no comma; a missing
            // roll call status reads UNSPECIFIED.
            Assert.Equal(("Bob", "UNSPECIFIED"), (users[1].LastNameFirstName, users[1].RollCallStatusText));
            // A DBNull group list gives an empty collection rather than null.
            Assert.Empty(users[1].GroupSysCollection);
        }

        [Fact]
        public void LoginCheckItems_AreSortedByUser_AndSkipMissingOrNullCells()
        {
            // Create reads the set's first table; the second row has a DBNull user name and
            // organization.
            var ds = new DataSet();
            ds.Tables.Add();
            ds.Tables[0].Columns.Add("UserSys", typeof(int));
            ds.Tables[0].Columns.Add("UserName");
            ds.Tables[0].Columns.Add("OrganizationSys", typeof(int));
            ds.Tables[0].Rows.Add(9, "zed", 7);
            ds.Tables[0].Rows.Add(2, DBNull.Value, DBNull.Value);

            var items = LoginCheckItem.Create(ds);

            // The rows arrive as 9 then 2 and come back ordered by UserSys as 2, 9; Cast turns the
            // result into a typed sequence for Select.
            Assert.Equal(new[] { 2, 9 }, items.Cast<LoginCheckItem>().Select(x => x.UserSys));
            // A DBNull organization leaves OrganizationSys at 0.
            Assert.Equal(0, items[0].OrganizationSys);
            // ToString returns the user name.
            Assert.Equal(("zed", 7), (items[1].ToString(), items[1].OrganizationSys));
            // A DataSet with no tables gives null, not an empty list.
            Assert.Null(LoginCheckItem.Create(new DataSet()));
        }

        [Fact]
        public void StatusComment_IsBuiltAndParsedBack_WithoutTheSystemMarkers()
        {
            // Arguments are location, comment, customer and receptionist; the comment is trimmed
            // and the other parts are wrapped in [ ], { } and ( ) around it.
            string comment = BDStatus.GetFormatedComment("Lab", " lunch ", "Acme", "back at 2");
            Assert.Equal("[Lab] lunch {Acme} (back at 2)", comment);

            // AutoStatusUpdate is appended as a system marker; parsing must strip it and split the
            // bracketed parts back into the three out values.
            string parsed = BDStatus.ParseFormatedComment(comment + BDStatus.AutoStatusUpdate, out string location, out string customer, out string receptionist);

            Assert.Equal(("lunch", "Lab", "Acme", "back at 2"), (parsed, location, customer, receptionist));
            // Null or empty parts are left out entirely, so only the comment remains, with no
            // empty brackets or extra spaces.
            Assert.Equal("x", BDStatus.GetFormatedComment(null, "x", "", null));
        }

        [Fact]
        public void DefaultReturnTime_AddsTheDurationOnlyWhenSet()
        {
            var start = new DateTime(2024, 5, 6, 9, 0, 0);
            // DefaultReturnTimeDuration is in seconds: 1800 seconds gives the start plus 30
            // minutes.
            Assert.Equal(start.AddMinutes(30), new BDStatus { DefaultReturnTime = true, DefaultReturnTimeDuration = 1800 }.GetDefaultReturnTime(start));
            // With the flag on but a duration of 0, there is no return time at all.
            Assert.Null(new BDStatus { DefaultReturnTime = true, DefaultReturnTimeDuration = 0 }.GetDefaultReturnTime(start));
            // With the flag off, the duration is ignored and the start comes back unchanged.
            Assert.Equal(start, new BDStatus { DefaultReturnTimeDuration = 1800 }.GetDefaultReturnTime(start));
        }

        [Theory]
        [InlineData(-1, "Yesterday")]
        [InlineData(0, "Today")]
        [InlineData(1, "Tomorrow")]
        [InlineData(-3, "date")]
        [InlineData(3, "weekday")]
        public void ReturningDate_IsNamedRelativeToToday(int days, string expected)
        {
            DateTime date = DateTime.Today.AddDays(days);
            // The placeholders are turned into the text expected for that day: the formatted date
            // for three days back, the weekday name for three days ahead.
            expected = expected == "date" ? date.ToString("yyyy-MM-dd") : expected == "weekday" ? date.DayOfWeek.ToString() : expected;

            // Only -1, 0 and 1 get relative names; other days fall to the format string or the
            // weekday name, as the cases show.
            Assert.Equal(expected, BDUsersStatuses.FormatDate(date, "yyyy-MM-dd"));
            // A null date reads Unspecified, using the overload without a format.
            Assert.Equal("Unspecified", BDUsersStatuses.FormatDate(null));
            // The value built from 1900 gives empty text rather than a name or a formatted date.
            Assert.Equal("", BDUsersStatuses.FormatDate(new DateTime(1900, 1, 1)));
        }

        [Fact]
        public void DataTypeFormats_GiveStringFormatsOnlyForStrings_AndSplitDateTimePatterns()
        {
            // StringDataFormat is read from Format only when the setting type is String; the text
            // Template maps to StringDataFormats.Template.
            Assert.Equal(StringDataFormats.Template, new BDDataTypeFormats { SettingValueTypeSys = (int)SettingValueTypes.String, Format = "Template" }.StringDataFormat);
            // The lowercase text upper still gives Default.
            Assert.Equal(StringDataFormats.Default, new BDDataTypeFormats { SettingValueTypeSys = (int)SettingValueTypes.String, Format = "upper" }.StringDataFormat);
            // For a DateTime setting the string format is Default whatever Format holds.
            Assert.Equal(StringDataFormats.Default, new BDDataTypeFormats { SettingValueTypeSys = (int)SettingValueTypes.DateTime, Format = "Upper" }.StringDataFormat);

            var format = new BDDataTypeFormats { SettingValueTypeSys = (int)SettingValueTypes.DateTime, Format = "MM/dd/yyyy HH:mm" };
            // The pattern is split at the space between its date and time parts, and that space is
            // returned as the separator.
            Assert.True(format.TrySplitDateTimeFormat(out string date, out string time, out string separator));
            Assert.Equal(("MM/dd/yyyy", "HH:mm", " "), (date, time, separator));
            format.Format = "U";
            // A single-letter standard pattern such as U has no date and time parts to split, so
            // the call returns false.
            Assert.False(format.TrySplitDateTimeFormat(out date, out time, out separator));
            // The static helper accepts a Time setting with the short-time pattern t, with false
            // as its flag.
            Assert.True(BDDataTypeFormats.TrySplitDateTimeFormatForDateTimeControls(SettingValueTypes.Time, "t", false, out date, out time));
        }

        [Fact]
        public void OrganizationFilter_KeepsOnlyTheGroupsItsDetailsName()
        {
            var groups = new List<BDGroup> { new BDGroup { GroupSys = 1 }, new BDGroup { GroupSys = 2 }, new BDGroup { GroupSys = 3 } };
            // AllLocations is true, so filtering by Locations is expected to keep every item.
            var filter = new BDOrganizationFilter { OrganizationFilterSys = 5, AllLocations = true };
            // The second argument ties a detail to a filter and the fourth names the item: only
            // the first detail matches filter 5 and Groups, and it names group 3.
            var details = new List<BDOrganizationFilterDetail>
            {
                new BDOrganizationFilterDetail(1, 5, (int)FilterDataTypes.Groups, 3, 0),
                new BDOrganizationFilterDetail(2, 5, (int)FilterDataTypes.Locations, 2, 0),
                new BDOrganizationFilterDetail(3, 6, (int)FilterDataTypes.Groups, 1, 0),
            };

            // Groups filtering keeps only group 3; the detail naming group 1 is ignored because it
            // belongs to filter 6.
            Assert.Equal(new[] { 3 }, BDOrganizationFilter.FilterList(groups, FilterDataTypes.Groups, filter, details).Select(g => g.GroupSys));
            // The Locations detail doesn't narrow the list because AllLocations is set, so all
            // three groups remain.
            Assert.Equal(3, BDOrganizationFilter.FilterList(groups, FilterDataTypes.Locations, filter, details).Count);
            // With no filter, the list comes back whole.
            Assert.Equal(3, BDOrganizationFilter.FilterList(groups, FilterDataTypes.Groups, null, details).Count);
        }

        [Fact]
        public void CustomColumns_MapSystemColumnsToStandardColumns_AndHideSomeFromSettings()
        {
            // A system column mapped by name to Address resolves to both the mapped-column and the
            // standard-column enum.
            var address = new BDCustomColumns { IsSystem = true, IsVisible = true, MappedColumnName = "Address", SettingValueTypeSys = (int)SettingValueTypes.String };
            Assert.Equal((CustomColumnMappedColumn.Address, StandardColumns.Address), (address.MappedColumn, address.StandardColumn.Value));
            Assert.True(address.IsVisibleInSettingsForm);

            // With IsSystem off and the name changed to Cc, the mapping gives None and no standard
            // column.
            address.IsSystem = false;
            address.MappedColumnName = "Cc";
            Assert.Equal(CustomColumnMappedColumn.None, address.MappedColumn);
            Assert.Null(address.StandardColumn);

            // A visible system column mapped to Cc is still hidden from the settings form.
            Assert.False(new BDCustomColumns { IsSystem = true, IsVisible = true, MappedColumnName = "Cc", SettingValueTypeSys = (int)SettingValueTypes.String }.IsVisibleInSettingsForm);
            // An unknown value type, 999, also hides the column.
            Assert.False(new BDCustomColumns { IsVisible = true, SettingValueTypeSys = 999 }.IsVisibleInSettingsForm);
        }

        [Fact]
        public void RollCallSortOrder_RoundTripsThroughItsColumnText()
        {
            // Setting the mode writes the matching column list text.
            var header = new BDRollCallHeaders { SortOrderMode = UserNameSortOrderModes.LastNameFirstName };
            Assert.Equal("LastName, FirstName", header.SortOrder);

            // Parsing ignores case and the missing space after the comma.
            header.SortOrder = "lastname,firstname";
            Assert.Equal(UserNameSortOrderModes.LastNameFirstName, header.SortOrderMode);
            // Text naming neither order falls back to FirstNameLastName.
            header.SortOrder = "DateCreated";
            Assert.Equal(UserNameSortOrderModes.FirstNameLastName, header.SortOrderMode);
        }
    }
}
