/*
 * Tests HelperLibrary's reflection helpers. DataTable.ToList fills private fields from same-named
 * columns, and DataSet.ToSortedList keys rows by a property. ObjectComparer and CopyObject compare
 * and copy fields, and FieldInfoComparer sorts fields by name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using HelperLibrary;
using HelperLibrary.Attributes;
using Xunit;

namespace Tests.HelperLibrary
{
    public class DataTableExTests
    {
        /// <summary>
        /// Its properties have no setters and the columns are added in a different order from the
        /// fields, so ToList must match private fields by name.
        /// </summary>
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
            // An int column for a bool field: 1 and 0 are expected to become true and false.
            table.Columns.Add("Active", typeof(int));
            table.Columns.Add("UserID", typeof(int));
            table.Rows.Add("Ann", 1, 7);
            table.Rows.Add("Bob", 0, 9);

            var people = table.ToList<Person>();

            Assert.Equal(2, people.Count);
            Assert.Equal(("Ann", true, 7), (people[0].Name, people[0].Active, people[0].UserID));
            Assert.Equal(("Bob", false, 9), (people[1].Name, people[1].Active, people[1].UserID));
        }

        class Paint
        {
            private Color color;
            public Color Color => color;
        }

        [Fact]
        public void ToList_KeepsAValueThatAlreadyHasTheFieldType()
        {
            var table = new DataTable();
            table.Columns.Add("Color", typeof(Color));
            table.Rows.Add(Color.Red);

            Assert.Equal(Color.Red, table.ToList<Paint>()[0].Color);
        }

        public class Device
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void DataSetToSortedList_KeysRowsThroughProperties()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            // Id is a long column read into an int key. The rows are added 7 then 3, and the keys
            // come out 3, 7 because SortedList orders them.
            table.Columns.Add("Id", typeof(long));
            table.Rows.Add("door", 7L);
            table.Rows.Add("gate", 3L);
            var set = new DataSet();
            set.Tables.Add(table);

            var devices = set.ToSortedList<int, Device>("Id", true);

            Assert.Equal(new[] { 3, 7 }, devices.Keys);
            Assert.Equal("gate", devices[3].Name);
            // A key name with no matching column is expected to throw ArgumentException.
            Assert.Throws<ArgumentException>(() => set.ToSortedList<int, Device>("Serial", true));
        }

        class Reading
        {
            private int id;
            private string value;
            private DateTime stamp;
            public Reading() { }
            public Reading(int id, string value, DateTime stamp) { this.id = id; this.value = value; this.stamp = stamp; }
            /// <summary>
            /// Stamp is marked IgnoreEquality, so two readings that differ only in stamp must
            /// compare as identical.
            /// </summary>
            [IgnoreEquality]
            public DateTime Stamp => stamp;
        }

        [Fact]
        public void ObjectComparer_ComparesFieldsExceptIgnoredOnes()
        {
            var comparer = new ObjectComparer<Reading>();

            Assert.True(comparer.AreIdentical(new Reading(1, "on", DateTime.MinValue), new Reading(1, "on", DateTime.Now)));
            Assert.False(comparer.AreIdentical(new Reading(1, "on", DateTime.MinValue), new Reading(1, "off", DateTime.MinValue)));
            // null and DBNull.Value are expected to count as the same, while an object against
            // null does not.
            Assert.True(comparer.AreIdentical(null, DBNull.Value));
            Assert.False(comparer.AreIdentical(new Reading(), null));
        }

        class Base { private int hidden; public Base() { } public Base(int hidden) { this.hidden = hidden; } }
        class Derived : Base { public string Text; public Derived() { } public Derived(int hidden, string text) : base(hidden) { Text = text; } }

        [Fact]
        public void CopyObject_UpdateCopiesFieldsOfEveryLevel()
        {
            var source = new Derived(5, "x");
            var destination = new Derived();
            // source and destination differ both in Base's private field hidden and in Derived's
            // Text, so Update must also reach fields declared on the base class.
            Assert.False(CopyObject.Equal(source, destination));

            CopyObject.Update(source, destination);

            Assert.True(CopyObject.Equal(source, destination));
        }

        [Fact]
        public void FieldInfoComparer_OrdersFieldsByName()
        {
            FieldInfo[] fields = typeof(Reading).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            // Reversing the reflection order first keeps the test from passing on an order that
            // happens to be sorted already. By name the order is id, stamp, value.
            Array.Reverse(fields);

            Array.Sort(fields, new FieldInfoComparer());

            Assert.Equal(new[] { "id", "stamp", "value" }, Array.ConvertAll(fields, f => f.Name));
        }
    }
}
