using System;
using System.Data;
using HelperLibrary;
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
            table.Columns.Add("ContactSys", typeof(int));
            table.Columns.Add("FirstName", typeof(string));
            table.Columns.Add("LastName", typeof(string));
            table.Columns.Add("GroupSysList", typeof(string));
            table.Columns.Add("StatusTypeSys", typeof(int));
            table.Columns.Add("DateReturning", typeof(DateTime));
            table.Columns.Add("RollCallStatus", typeof(int));
            table.Rows.Add(12, "Ann", "Lee", "3| 7", 2, DateTime.Today.AddDays(1), 1);
            table.Rows.Add(13, "Bob", DBNull.Value, DBNull.Value, 1, DBNull.Value, DBNull.Value);

            var users = table.ToList<BDUsersStatuses>(false);

            Assert.Equal(2, users.Count);
            Assert.Equal((12, "Lee, Ann", "Ann Lee"), (users[0].ContactSys, users[0].LastNameFirstName, users[0].FirstNameLastName));
            Assert.Equal(new[] { 3, 7 }, users[0].GroupSysCollection);
            Assert.StartsWith("Tomorrow", users[0].DateReturningText);
            Assert.Equal("PRESENT", users[0].RollCallStatusText);
            Assert.Equal(("Bob", "UNSPECIFIED"), (users[1].LastNameFirstName, users[1].RollCallStatusText));
            Assert.Empty(users[1].GroupSysCollection);
        }
    }
}
