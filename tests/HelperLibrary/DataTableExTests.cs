using System.Data;
using HelperLibrary;
using Xunit;

namespace Tests.HelperLibrary
{
    public class DataTableExTests
    {
        class Person
        {
            private int userID;
            private string name;
            private bool active;

            public int UserID => userID;
            public string Name => name;
            public bool Active => active;
        }

        [Fact]
        public void ToList_FillsPrivateFieldsFromColumns_WithDatabaseBits()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Active", typeof(int));
            table.Columns.Add("UserID", typeof(int));
            table.Rows.Add("Ann", 1, 7);
            table.Rows.Add("Bob", 0, 9);

            var people = table.ToList<Person>();

            Assert.Equal(2, people.Count);
            Assert.Equal(("Ann", true, 7), (people[0].Name, people[0].Active, people[0].UserID));
            Assert.Equal(("Bob", false, 9), (people[1].Name, people[1].Active, people[1].UserID));
        }
    }
}
