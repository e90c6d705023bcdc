/*
 * Checks the SQL text the data access classes build: DALocal turns records into EXEC calls to
 * stored procedures, and DAServer.PrepareParameters renders each parameter value as a T-SQL
 * literal. The last test checks that DALocal answers blank or empty queries with null or 0,
 * refuses a list holding an empty query, and fails when it really tries to connect.
 */
using System;
using System.Data;
using System.Linq;
using HelperLibrary;
using JalvoBex;
using JalvoBex.BasicData;
using Xunit;

namespace Tests.JalvoBex
{
    public class QueryTests
    {
        [Fact]
        public void LocalInsertUpdateQuery_QuotesStringsFormatsDatesAndSendsNulls()
        {
            // The apostrophe in the last name and the set DateReturning exercise quoting and date
            // formatting; Ext is left unset.
            var user = new BDUsersStatuses { ContactSys = 12, FirstName = "Ann", LastName = "O'Lee", DateReturning = new DateTime(2024, 5, 6, 17, 30, 0), UserTypeSys = 1 };

            // A null connection string still lets the query text be built.
            string query = new DALocal(null).InsertUpdateUsersStatusesQuery(user);

            // Strings are sent as N'...' with each apostrophe doubled, and an unset string
            // parameter as NULL.
            Assert.StartsWith("EXEC dbo.eb_InsertUpdateUsersStatuses @ContactSys= 12, @FirstName= N'Ann', @LastName= N'O''Lee', @Ext= NULL,", query);
            // Dates are written as quoted text down to milliseconds.
            Assert.Contains("@DateReturning= '2024-05-06 17:30:00.000'", query);
            Assert.Contains("@GroupChanged= 0,", query);
            // The parameter list ends with ColumnLocked and UserPIN, the latter NULL when not set.
            Assert.EndsWith("@ColumnLocked= 0, @UserPIN= NULL", query);
        }

        [Fact]
        public void PrepareParameters_WritesEachValueKind()
        {
            var guid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
            // One parameter of each value kind, rendered in order and joined with a comma and a
            // space.
            var parameters = new ArrayList<Item>
            {
                new Item("Name", "x'y"), new Item("Flag", true), new Item("Sys", guid),
                new Item("Data", new byte[] { 0x0A, 0xFF }), new Item("Count", 5), new Item("None", DBNull.Value),
            };

            // A bool becomes 1, a Guid its quoted text, a byte array 0x plus hex (0x0A and 0xFF
            // give 0x0AFF), an int its digits, DBNull the word NULL.
            Assert.Equal("@Name= N'x''y', @Flag= 1, @Sys= '0f8fad5b-d9cb-469f-a165-70867728950e', @Data= 0x0AFF, @Count= 5, @None= NULL",
                DAServer.PrepareParameters(parameters, null));
            // Passing false drops the N prefix but still doubles the apostrophe.
            Assert.Equal("@Name= 'x''y'", DAServer.PrepareParameters(new ArrayList<Item> { new Item("Name", "x'y") }, null, false));
            // A null item in the list throws ProgramException.
            Assert.Throws<ProgramException>(() => DAServer.PrepareParameters(new ArrayList<Item> { null }, null));
        }

        [Fact]
        public void ServerVersionRow_BecomesLocalInsertWithItsFtpDirectory()
        {
            var table = new DataTable();
            table.Columns.Add("VersionSys", typeof(int));
            table.Columns.Add("VersionString");
            table.Columns.Add("FTPDirectory");
            table.Columns.Add("UseHttp", typeof(int));
            table.Rows.Add(4, "2.1.3", "/updates", 0);

            // The version row is mapped by ToList, and the local insert then carries its FTP
            // directory.
            var version = table.ToList<BDVersions>(false).Single();
            string query = new DALocal(null).InsertUpdateVersionsQuery(version);

            Assert.Contains("@VersionSys= 4, @VersionString= N'2.1.3'", query);
            Assert.Contains("@FTPDirectory= N'/updates'", query);
            // UseFtp comes out 1 although the row has no such column, next to the row's UseHttp of
            // 0.
            Assert.Contains("@UseFtp= 1, @UseHttp= 0", query);
        }

        [Fact]
        public void LocalCache_AnswersEmptyAndBlankQueriesWithoutConnecting()
        {
            // The connection string's one-second timeout keeps the final connection attempt short.
            var local = new DALocal("Data Source=127.0.0.1,1;Connect Timeout=1");

            // Blank text and an empty list both give null.
            Assert.Null(local.LoadSQL(" "));
            Assert.Null(local.LoadSQL(new System.Collections.Generic.List<string>()));
            // A blank command reports 0 affected rows.
            Assert.Equal(0, local.ExecuteNonQuery(" "));
            // An empty string inside a list is refused with ArgumentException instead of being
            // skipped.
            Assert.Throws<ArgumentException>(() => local.LoadSQL(new System.Collections.Generic.List<string> { "SELECT 1", "" }));
            Assert.ThrowsAny<Exception>(() => local.TestConnection());
        }
    }
}
