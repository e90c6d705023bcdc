/*
 * Checks a set of independent helpers through round trips and small fixed cases. These cover
 * string encryption, a timer thread, wildcard matching, enum text, a type converter, a sortable
 * binding list, exception chains, list items and certificate validation. The only shared state is
 * the fixed Key and IV.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Security;
using System.Text;
using System.Threading;
using HelperLibrary;
using Xunit;

namespace Tests.HelperLibrary
{
    public class UtilitiesTests
    {
        /// <summary>
        /// Key and IV are fixed ASCII bytes, 24 and 8 long, so the encrypted output is repeatable
        /// between runs.
        /// </summary>
        static readonly byte[] Key = Encoding.ASCII.GetBytes("made-up-24-byte-test-key");
        static readonly byte[] IV = Encoding.ASCII.GetBytes("iv-8byte");

        [Fact]
        public void Encryption_RoundTripsStringsInHexAndBase64_AndBytes()
        {
            var encryption = new Encryption(Key, IV);

            // By default EncryptStr yields upper-case hex. Passing false selects the other text
            // form, which must be decrypted with the same flag.
            string hex = encryption.EncryptStr("Grüße, 42");
            Assert.Matches("^[0-9A-F]+$", hex);
            Assert.Equal("Grüße, 42", encryption.DecryptStr(hex));
            Assert.Equal("plain", encryption.DecryptStr(encryption.EncryptStr("plain", false), false));
            Assert.Equal("bytes", encryption.Decrypt(encryption.Encrypt("bytes")));
            // A different IV changes the ciphertext for the same key and text.
            Assert.NotEqual(encryption.EncryptStr("a"), new Encryption(Key, Encoding.ASCII.GetBytes("other-iv")).EncryptStr("a"));
        }

        [Fact]
        public void ThreadTimer_CallsBackEachInterval_UntilStopped()
        {
            int calls = 0;
            var called = new SemaphoreSlim(0);
            // The callback runs every 50 ms. Each call releases the semaphore, so the test can
            // wait for two separate ticks.
            var timer = new ThreadTimer(ApartmentState.MTA, true, "test", 50, () => { Interlocked.Increment(ref calls); called.Release(); });
            try
            {
                timer.Start();
                Assert.True(called.Wait(5000));
                Assert.True(called.Wait(5000));
                // After Stop one callback may still be in flight. So the count is read only after
                // 200 ms and must then stay fixed for another 200 ms.
                timer.Stop();
                Thread.Sleep(200);
                int stopped = calls;
                Thread.Sleep(200);
                Assert.Equal(stopped, calls);
                // An interval of 0 is rejected with PException.
                Assert.Throws<PException>(() => timer.IntervalMilliseconds = 0);
            }
            finally
            {
                timer.Dispose();
            }
            // Start after Dispose throws PException.
            Assert.Throws<PException>(() => timer.Start());
        }

        /// <summary>
        /// * matches any run of characters and case is ignored (abc against ABC*). The whole value
        /// must match, so a filter without * must equal the value.
        /// </summary>
        [Theory]
        [InlineData("HelloWorld", "H*World", true)]
        [InlineData("abab", "a*b", true)]
        [InlineData("abc", "ABC*", true)]
        [InlineData("ab", "ab*c", false)]
        [InlineData("ab", "a*b*c", false)]
        [InlineData("Hello", "HelloWorld", false)]
        public void AdvString_CompareStringLike_MatchesWildcards(string value, string filter, bool expected)
        {
            Assert.Equal(expected, AdvString.CompareStringLike(value, filter));
        }

        [Fact]
        public void AdvString_IsNumeric_AndEnumEx_GetText()
        {
            Assert.True("0123".IsNumeric());
            // Leading zeros pass, but a sign or decimal point makes -1.5 fail.
            Assert.False("-1.5".IsNumeric());
            // GetText splits the PascalCase name into words at the capitals.
            Assert.Equal("Power Status Change", EnumEx.GetText(nameof(AdvPowerModes.PowerStatusChange)));
        }

        [Fact]
        public void TypeConverter_ReadsBackWhatItWrites()
        {
            var span = new TimeSpan(1, 2, 3, 4, 5);
            var date = new DateTime(2020, 2, 29, 13, 14, 15);
            Assert.Equal(span, TypeConverter<TimeSpan>.Deserialize(TypeConverter<TimeSpan>.Serialize(span)));
            Assert.Equal(date, TypeConverter<DateTime>.Deserialize(TypeConverter<DateTime>.Serialize(date)));
            // bool serialises to "1", yet the word true still parses.
            Assert.Equal("1", TypeConverter<bool>.Serialize(true));
            Assert.True(TypeConverter<bool>.Deserialize("true"));
            Assert.Equal(PowerSchema.Normal, TypeConverter<PowerSchema>.Deserialize(TypeConverter<PowerSchema>.Serialize(PowerSchema.Normal)));
            Assert.Equal(5, TypeConverter<int?>.Deserialize("5"));
            Assert.Equal(2.5m, TypeConverter<decimal>.Deserialize(TypeConverter<decimal>.Serialize(2.5m)));
            // Invalid input throws FormatException rather than returning a default.
            Assert.Throws<FormatException>(() => TypeConverter<int>.Deserialize("five"));
        }

        public class Row
        {
            public string Name { get; set; }
        }

        [Fact]
        public void BindingListEx_SortsFindsAndRemovesSort()
        {
            var list = new BindingListEx<Row> { new Row { Name = "b" }, new Row { Name = "c" }, new Row { Name = "a" } };
            IBindingList bindingList = list;
            PropertyDescriptor name = TypeDescriptor.GetProperties(typeof(Row))["Name"];

            // Sorting through IBindingList reorders the list itself, descending by Name.
            bindingList.ApplySort(name, ListSortDirection.Descending);
            Assert.Equal("cba", string.Concat(list[0].Name, list[1].Name, list[2].Name));
            Assert.True(bindingList.IsSorted);
            // Find returns the index in the current sorted order, and a is last, at 2.
            Assert.Equal(2, bindingList.Find(name, "a"));

            // RemoveSort clears IsSorted; whether the earlier order comes back is not checked.
            bindingList.RemoveSort();
            Assert.False(bindingList.IsSorted);
        }

        [Fact]
        public void ExceptionEx_ToStringRecursive_FollowsTheProgramExceptionChain()
        {
            var inner = new InvalidOperationException("disk gone");
            Exception outer = new ProgramException("save failed", inner);

            Assert.Same(inner, outer.InnerException);
            string text = outer.ToStringRecursive();
            Assert.StartsWith("HelperLibrary.ProgramException: save failed", text);
            // Each inner exception is introduced by an InnerException>> line followed by a line
            // break.
            Assert.Contains("InnerException>>" + Environment.NewLine + "System.InvalidOperationException: disk gone", text);
            Assert.Same(inner, ExceptionEx.FindException<InvalidOperationException>(outer));
            // With one level of nesting, the first match and the deepest inner exception are the
            // same object.
            Assert.Same(inner, ExceptionEx.GetLastInnerException(outer));
        }

        [Fact]
        public void Item_CloneKeepsTypeAndValues()
        {
            var item = new Item<int, string>(3, "three", Color.Red);
            var plain = new Item("x", 1);

            // Clone returns the same generic type and keeps the value, tag and back colour.
            var clone = Assert.IsType<Item<int, string>>(item.Clone());
            Assert.Equal((3, "three", Color.Red), (clone.Value, clone.Tag, clone.BackColor));
            Assert.IsType<Item>(plain.Clone());
            // Value 1 against 2 alone would give a negative result, so the positive result follows
            // from the second arguments, b after a.
            Assert.True(new Item(1, "b").CompareTo(new Item(2, "a")) > 0);
        }

        [Theory]
        [InlineData(SslPolicyErrors.None, true)]
        [InlineData(SslPolicyErrors.RemoteCertificateNameMismatch, false)]
        public void CertificateValidator_AcceptsOnlyCleanCertificates(SslPolicyErrors errors, bool expected)
        {
            // Only SslPolicyErrors.None gives true. The null sender, certificate and chain do not
            // stop that result.
            Assert.Equal(expected, CertificateValidator.ValidateRemoteCertificate(null, null, null, errors));
        }
    }
}
