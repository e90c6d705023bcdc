/*
 * Tests for the helper collections, each building its own instance and checking contents, returned
 * indexes and recorded events. They cover ArrayListSlim's sorted insert, search, queue and stack
 * use, events, lock timeout, Clear and CopyTo; the key-ordered MapArrayListSlim and MapArrayList;
 * and the list comparers Compare2Lists and CompareCollections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HelperLibrary;
using Xunit;

namespace Tests.HelperLibrary
{
    public class CollectionsTests
    {
        [Fact]
        public void ArrayListSlim_SortedInsertSearchQueueAndStack_RaiseEvents()
        {
            var list = new ArrayListSlim<int>();
            var inserted = new List<int>();
            var removed = new List<int>();
            list.Inserted += (s, e) => inserted.Add(e.Tag);
            list.Removed += (s, e) => removed.Add(e.Tag);
            // Inserting cancels negative values, so -4 never enters and raises no Inserted event,
            // while the second 3 is kept beside the first.
            list.Inserting += (s, e) => e.Cancel = e.Tag < 0;

            foreach (int v in new[] { 5, 1, 3, -4, 3, 9 })
                list.BinaryAdd(v);
            // BinaryAdd placed each value at its sorted position, so inputs 5,1,3,3,9 end as
            // 1,3,3,5,9.
            Assert.Equal(new[] { 1, 3, 3, 5, 9 }, list);
            // BinarySearchAll gives every index holding 3, here both 1 and 2.
            Assert.Equal(new[] { 1, 2 }, list.BinarySearchAll(3));
            Assert.Equal(3, list.Search(5));

            // Enqueue and Push add at the end; Dequeue takes from the front (1) and Pop from the
            // end (10), so afterwards the front is 3 and the top is 7.
            list.Enqueue(10);
            Assert.Equal(1, list.Dequeue());
            Assert.Equal(10, list.Pop());
            list.Push(7);
            Assert.Equal((3, 7), (list.QueuePeek(), list.StackPeek()));
            // Inserted saw the five sorted adds in call order, then 10 and 7; Removed saw only the
            // dequeued 1 and the popped 10.
            Assert.Equal(new[] { 5, 1, 3, 3, 9, 10, 7 }, inserted);
            Assert.Equal(new[] { 1, 10 }, removed);
        }

        [Fact]
        public void ArrayListSlim_WriterTimesOutWhileAnotherThreadHoldsTheLock()
        {
            // The first constructor argument turns the lock on; Add must then give up with a
            // TimeoutException while another thread holds the lock.
            var list = new ArrayListSlim<int>(true, 50) { 1 };
            var held = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            // The holder keeps its read lock until release is set; held makes the test wait until
            // the lock is really taken.
            var holder = new Thread(() => { list.ArrayLock.EnterReadLock(); held.Set(); release.Wait(); list.ArrayLock.ExitReadLock(); });
            holder.Start();
            held.Wait();
            try
            {
                Assert.Throws<TimeoutException>(() => list.Add(2));
            }
            finally
            {
                // Releasing in finally lets the holder end even if the assertion fails, and Join
                // waits for its ExitReadLock before the next Add.
                release.Set();
                holder.Join();
            }
            list.Add(2);
            Assert.Equal(new[] { 1, 2 }, list);
        }

        [Fact]
        public async System.Threading.Tasks.Task ArrayListSlim_RemoveOfAbsentItem_ReturnsFalseWithoutEvents()
        {
            var list = new ArrayListSlim<string> { "a", "b" };
            int events = 0;
            list.Removed += (s, e) => events++;
            list.CountChanged += (s, e) => events++;

            Assert.False(list.Remove("z"));
            Assert.Equal(0, events);
            Assert.True(list.Remove("a"));
            // One successful removal raises one Removed and one CountChanged, so two events.
            Assert.Equal(2, events);

            // Without the lock, a Clear whose first removal is cancelled stops instead of retrying.
            var kept = new ArrayListSlim<string>(false, 50) { "x", "y" };
            kept.Removing += (s, e) => e.Cancel = e.Tag == "x";
            // Clear runs on another task and is raced against a five-second delay, so a Clear that
            // kept retrying fails the test instead of hanging it.
            var clear = System.Threading.Tasks.Task.Run(() => kept.Clear());
            Assert.Same(clear, await System.Threading.Tasks.Task.WhenAny(clear, System.Threading.Tasks.Task.Delay(5000)));
            // The cancelled removal of "x" ends the Clear, so "y" after it stays too.
            Assert.Equal(new[] { "x", "y" }, kept);
        }

        [Fact]
        public void ArrayListSlim_CopyTo_FillsALargerArrayFromAnIndex_AndANegativeCountFillsTheArray()
        {
            var list = new ArrayListSlim<int> { 7, 8 };
            var array = new int[5];

            var one = new int[1];

            // Copying from index 2 fills slots 2 and 3 and leaves the other slots at zero.
            list.CopyTo(array, 2);
            // From source index 1 with count -1, as many items as fit go in: the one slot receives
            // 8.
            list.CopyTo(1, one, 0, -1);

            Assert.Equal(new[] { 0, 0, 7, 8, 0 }, array);
            Assert.Equal(new[] { 8 }, one);
        }

        [Fact]
        public void MapArrayListSlim_KeepsItemsSortedByKey_ForLookupAndRemove()
        {
            var map = new MapArrayListSlim<int, string>();
            map.BinaryAdd(30, "c");
            map.BinaryAdd(10, "a");
            map.BinaryAdd(20, "b");

            // Keys come back in key order whatever the order of BinaryAdd.
            Assert.Equal(new[] { 10, 20, 30 }, map.Select(i => i.Key));
            Assert.Equal("b", map.Item(20).Value);
            // Item gives null for a key that is not present.
            Assert.Null(map.Item(25));
            Assert.True(map.Remove(10));
            // The key is already gone, so the second Remove returns false.
            Assert.False(map.Remove(10, false));
            // After 10 is removed, 20 sits at index 0 and 30 at index 1.
            Assert.Equal(1, map.Search(30));
        }

        [Fact]
        public void MapArrayList_BinaryAddAndSearchByKey()
        {
            var map = new MapArrayList<string, int>();
            map.BinaryAdd("pear", 2);
            map.BinaryAdd("apple", 1);

            Assert.Equal(0, map.BinarySearch("apple"));
            Assert.Equal(2, map[map.BinarySearch("pear")].Value);
            // A key that is absent gives a negative index.
            Assert.True(map.BinarySearch("fig") < 0);
        }

        [Fact]
        public void Compare2Lists_Analyze_SplitsNewMatchedAndUnmatched()
        {
            var builtIn = new Compare2Lists<int>();
            builtIn.Analyze((ICollection<int>)new[] { 1, 2, 3 }, new[] { 2, 3, 4 });
            Assert.Equal(new[] { 1 }, builtIn.NewListA);
            Assert.Equal(new[] { 2, 3 }, builtIn.MatchedListA.OrderBy(i => i));
            Assert.Equal(new[] { 4 }, builtIn.NewListB);
            // ListA keeps the first list's items as passed.
            Assert.Equal(new[] { 1, 2, 3 }, builtIn.ListA);
            // A second analysis starts from the new lists only.
            builtIn.Analyze((ICollection<int>)new[] { 5 }, new[] { 5 });
            Assert.Equal(new[] { 5 }, builtIn.ListA);
            Assert.Empty(builtIn.NewListA);

            var byKey = new Compare2Lists<Tuple<int, string>>();
            // Items are paired by the comparer on Item1 and then checked by full equality: key 1
            // matches in both parts, while key 2 pairs with different strings and lands in both
            // unmatched lists.
            byKey.Analyze((ICollection<Tuple<int, string>>)new[] { Tuple.Create(1, "a"), Tuple.Create(2, "b") }, new[] { Tuple.Create(2, "x"), Tuple.Create(1, "a") },
                System.Collections.Generic.Comparer<Tuple<int, string>>.Create((x, y) => x.Item1.CompareTo(y.Item1)),
                EqualityComparer<Tuple<int, string>>.Default);
            Assert.Equal(Tuple.Create(1, "a"), Assert.Single(byKey.MatchedListA));
            Assert.Equal(Tuple.Create(2, "b"), Assert.Single(byKey.UnmatchedListA));
            Assert.Equal(Tuple.Create(2, "x"), Assert.Single(byKey.UnmatchedListB));
        }

        [Fact]
        public void CompareCollections_Compare_SplitsByOrderingKey()
        {
            // Duplicates count on each side: both 1s of the first list are in the second, and the
            // second list's single 1 is in the first.
            var compare = new CompareCollections<int>(new List<int> { 2, 1, 1 }, new List<int> { 3, 1 });
            compare.Compare();

            Assert.Equal(new[] { 1, 1 }, compare.AAndInB);
            Assert.Equal(new[] { 1 }, compare.BAndInA);
            Assert.Equal(new[] { 2 }, compare.ANotInB);
            Assert.Equal(new[] { 3 }, compare.BNotInA);
        }
    }
}
