/*
 * Checks the extension methods on numbers, strings, sequences and DataTable: bit and byte
 * handling, hex and binary text, median and modus, CSV output with a type row, and the argument
 * checks of each.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using LANRITRO.Extensions;
using Xunit;

namespace LANRITRO.Tests.Extensions
{
    public class ExtensionsTests
    {
        [Fact]
        public void Bits_AreSetReadAndRotated()
        {
            byte value = 0b1000_0001;
            // The calls change value itself. Trace: 1000 0001 rotated left by one carries the top
            // bit round to 0000 0011; BitSet(7) gives 1000 0011, BitReset(0) 1000 0010,
            // BitToggle(4) 1001 0010.
            value.CircularLeftShift(1);
            Assert.Equal(0b0000_0011, value);
            value.BitSet(7);
            value.BitReset(0);
            value.BitToggle(4);
            Assert.True(value.BitRead(7));
            Assert.False(value.BitRead(0));
            Assert.Equal("1001 0010", value.GetAsBinaryString());
            // A float prints as sign / 8 exponent bits / 23 mantissa bits in groups of four; 1.0
            // has the biased exponent 127 (0111 1111) and an all-zero mantissa.
            Assert.Equal("0/0111 1111/0000 0000 0000 0000 0000 000", 1.0f.GetAsBinaryString());
        }

        [Fact]
        public void Bytes_AreSplitAndSwapped()
        {
            Assert.Equal((ushort)0x3412, ((ushort)0x1234).GetSwappedHighLowByte());
            Assert.Equal(0x12, ((ushort)0x1234).GetHighByte());
            // GetHighShort takes the upper 16 bits of the int, GetHighInteger the upper 32 bits of
            // the long.
            Assert.Equal(0x1234, 0x12345678.GetHighShort());
            Assert.Equal(0x11223344, 0x11223344_55667788L.GetHighInteger());
        }

        [Fact]
        public void Hex_IsWrittenAndParsed()
        {
            // An int is written as all four bytes, high first, space-separated; false in the float
            // call drops the spaces.
            Assert.Equal("00 00 12 AB", 0x12AB.GetAsHexString());
            Assert.Equal("3F800000", 1.0f.GetAsHexString(false));
            Assert.Equal((byte)0x1A, "1a".TryParseHexByte());
            Assert.Null("1G".TryParseHexByte());
            Assert.True("09afAF".IsHexChars());
            Assert.False("0x1".IsHexChars());
            Assert.Equal("(LF)", '\n'.GetReadable());
            // Positions count from zero, so 'c' is 2.
            Assert.Equal(2, 'c'.GetAlphabetPos());
            Assert.Equal("ein Text", "ein Text".Compress().Decompress());
        }

        [Fact]
        public void Statistics_GiveMedianAndModus()
        {
            // Even count: sorted 1,2,3,4, the mean of the middle pair 2 and 3 is 2.5; an odd count
            // takes the middle value, 3.
            Assert.Equal(2.5, new[] { 4, 1, 3, 2 }.Median());
            Assert.Equal(3, new[] { 5, 3, 1 }.Median());
            // 3 and 1 each occur twice and the test expects 3; with a selector, the lengths 1, 2,
            // 2 give 2.
            Assert.Equal(3, new[] { 3, 1, 3, 1 }.Modus());
            Assert.Equal(2, new[] { "a", "bb", "cc" }.Modus(s => s.Length));
            // Shuffle's order is random, so only the set of items is checked, by sorting.
            Assert.Equal(new[] { 1, 2, 3, 4 }, LANRITRO.Extensions.Linq.Shuffle(new[] { 4, 2, 3, 1 }).OrderBy(x => x));
            Assert.Equal(TimeSpan.FromSeconds(2), new[] { TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(3) }.Average());
        }

        [Fact]
        public void Csv_IsWrittenWithNamesAndTypes()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("a;b", typeof(int));
            table.Rows.Add("x;y", 1);
            table.Rows.Add("z", 2);
            using var stream = new MemoryStream();
            // The stream is read without seeking, so the test expects it back at its start after
            // writing.
            table.WriteTypedCsv(stream);
            var csv = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            var nl = Environment.NewLine;
            // First row column names, second row .NET type names, then the data; a field holding
            // ';' is quoted, and no newline follows the last row.
            Assert.Equal($"Name;\"a;b\"{nl}System.String;System.Int32{nl}\"x;y\";1{nl}z;2", csv);
        }

        [Fact]
        public void ErrorPaths_Throw()
        {
            byte value = 0;
            Assert.Throws<ArgumentOutOfRangeException>(() => value.BitRead(8));
            // A third argument of 0 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => 0x12.GetAsHexString(true, ' ', 0));
            Assert.Throws<ArgumentException>(() => '1'.GetAlphabetPos());
            Assert.Throws<ArgumentNullException>(() => ((int[])null).Median());
            Assert.Throws<ArgumentException>(() => new int[0].Modus());
            Assert.Throws<ArgumentNullException>(() => ((IEnumerable<TimeSpan>)null).Average());
            Assert.Throws<ArgumentNullException>(() => new DataTable().WriteTypedCsv(new MemoryStream(), null));
            // A stream that cannot be written is an ArgumentException.
            Assert.Throws<ArgumentException>(() => new DataTable().WriteTypedCsv(new MemoryStream(new byte[1], false)));
        }
    }
}
