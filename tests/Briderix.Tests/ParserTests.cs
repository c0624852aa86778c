using System.Collections.Generic;
using System.Text;
using Briderix.Emulation;
using Briderix.Internal;
using Xunit;

namespace Briderix.Tests
{
	public class ParserTests
	{
		static byte[] Bytes(string s)
		{
			return Encoding.ASCII.GetBytes(s);
		}

		/// <summary>
		/// Text and sequences reach their events in order, also when a sequence is split across
		/// writes; device attributes are answered to the host.
		/// </summary>
		[Fact]
		public void Vt320ParsesSequencesSplitAcrossWrites()
		{
			Vt320Parser parser = new Vt320Parser(Encoding.ASCII, CursorKeys.Normal, KeyPad.Numeric, "", NationalCharSet.Ascii);
			List<string> events = new List<string>();
			parser.DisplayEvent = (s, e) => events.Add("text " + new string(e.Chars, 0, e.Count));
			parser.CursorEvent = (s, e) => events.Add("cursor " + e.X + "," + e.Y + " " + e.MoveX + "," + e.MoveY);
			parser.AttributeEvent = (s, e) => events.Add(e.Foreground.HasValue ? "fore " + e.Foreground : "style " + e.Style + " " + e.On);
			parser.EraseEvent = (s, e) => events.Add("erase " + e.Range + " " + e.Erase);
			parser.WriteResponse = (s, e) => events.Add("reply " + Encoding.ASCII.GetString(e.Buffer, e.Offset, e.Count));

			parser.Write(Bytes("ab\x1b[2;5H\x1b[1;3"));
			parser.Write(Bytes("1mcd\x1b[K\x1b[c"));

			Assert.Equal(new[] { "text ab", "cursor 5,2 Absolute,Absolute", "style Bold True", "fore Red", "text cd",
				"erase LineToRight Normal", "reply \x1b[?63;1;2;6;8c" }, events);
		}

		/// <summary>
		/// VT52 direct cursor addressing, and the switch to VT100 that leaves the bytes after it for
		/// the next parser.
		/// </summary>
		[Fact]
		public void Vt52AddressesCursorAndHandsOverToVt100()
		{
			Vt52Parser parser = new Vt52Parser(Encoding.ASCII, CursorKeys.Normal, KeyPad.Numeric, "", NationalCharSet.Ascii);
			List<string> events = new List<string>();
			parser.CursorEvent = (s, e) => events.Add("cursor " + e.X + "," + e.Y);
			parser.ParserEvent = (s, e) => events.Add("parser " + e.Level);

			parser.Write(Bytes("\x1bY%(\x1b<xy"));

			Assert.Equal(new[] { "cursor 9,6", "parser Vt100" }, events);
			Assert.Equal("xy", Encoding.ASCII.GetString(parser.TakePendingBytes()));
		}
	}
}
