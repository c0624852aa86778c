using System;
using System.Collections.Generic;
using System.Text;
using Briderix.Emulation;
using Xunit;

namespace Briderix.Tests
{
	public class TerminalTests
	{
		static object Vt52(Encoding encoding)
		{
			return Internals.New("Vt52Parser", encoding, CursorKeys.Normal, KeyPad.Numeric, "", NationalCharSet.Ascii);
		}

		/// <summary>
		/// CSI ? 2 l hands over to VT52 and leaves the bytes after it unparsed; the next write parses
		/// them before its own.
		/// </summary>
		[Fact]
		public void WriteKeepsBytesLeftUnparsed()
		{
			object parser = Internals.New("Vt320Parser", Encoding.ASCII, CursorKeys.Normal, KeyPad.Numeric, "", NationalCharSet.Ascii);
			StringBuilder shown = new StringBuilder();
			Internals.Listen(parser, "DisplayCallback", (s, e) => shown.Append((char[])Internals.Get(e, "Chars"), 0, (int)Internals.Get(e, "Count")));
			Internals.Call(parser, "Write", Encoding.ASCII.GetBytes("\x1b[?2lAB"));
			Internals.Call(parser, "Write", Encoding.ASCII.GetBytes("CD"));
			Assert.Equal("ABCD", shown.ToString());
		}

		/// <summary>
		/// With UTF-8, a C1 byte on its own comes back as its raw code, while a byte of the same
		/// value inside a character is decoded with it.
		/// </summary>
		[Fact]
		public void Utf8CharacterThenC1ByteReadAsCharacterAndRawCode()
		{
			object parser = Vt52(Encoding.UTF8);
			byte[] bytes = { 0xd1, 0x84, 0x9b };
			Internals.Set(parser, "buffer", new System.IO.MemoryStream(bytes));
			Assert.Equal((int)'ф', Internals.Call(parser, "ReadCharacter"));
			Assert.Equal(0x9b, Internals.Call(parser, "ReadCharacter"));
		}

		/// <summary>
		/// ESC Y with row byte 33 and column byte 34 goes to row 2, column 3, however the four bytes
		/// are split between writes.
		/// </summary>
		[Theory]
		[InlineData(4)]
		[InlineData(1)]
		[InlineData(2)]
		[InlineData(3)]
		public void DirectCursorAddressSplitBetweenWrites(int split)
		{
			object parser = Vt52(Encoding.ASCII);
			List<string> seen = new List<string>();
			Internals.Listen(parser, "CursorCallback", (s, e) => seen.Add(Internals.Get(e, "X") + "," + Internals.Get(e, "Y")));
			Internals.Listen(parser, "DisplayCallback", (s, e) => seen.Add("text"));
			byte[] bytes = { 27, (byte)'Y', 33, 34 };
			Internals.Call(parser, "Write", bytes, 0, split);
			Internals.Call(parser, "Write", bytes, split, bytes.Length - split);
			Assert.Equal(new[] { "3,2" }, seen);
		}
	}
}
