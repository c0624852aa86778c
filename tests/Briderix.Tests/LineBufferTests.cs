using System;
using System.Collections;
using System.Reflection;
using Briderix.Emulation;
using Xunit;

namespace Briderix.Tests
{
	public class LineBufferTests
	{
		static readonly object Empty = Enum.ToObject(typeof(AnsiColor).GetNestedType("Color", BindingFlags.NonPublic), 0);

		static object Line(int columns)
		{
			return Internals.New("LineBuffer", columns, false, Empty, Empty, 0);
		}

		/// <summary>
		/// Lines A, B, C, D, stored from physical index 0 with Origin 2, so the logical rows read
		/// C, D, A, B.
		/// </summary>
		static object Lines(object[] lines)
		{
			object buffer = Internals.New("LineBuffer2");
			foreach (object line in lines)
			{
				((IList)buffer).Add(line);
			}
			Internals.Set(buffer, "origin", 2);
			return buffer;
		}

		static object[] Rows(object buffer)
		{
			MethodInfo row = buffer.GetType().GetMethod("get_Item", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			object[] rows = new object[((IList)buffer).Count];
			for (int r = 0; r < rows.Length; r++)
			{
				rows[r] = row.Invoke(buffer, new object[] { r });
			}
			return rows;
		}

		[Fact]
		public void InsertCellsPastTheLineEndStopsAtTheEnd()
		{
			object line = Line(80);
			Internals.Call(line, "InsertCells", 75, 10, false, Empty, Empty);
			Assert.Equal(' ', Internals.Call(line, "GetChar", 79));
		}

		[Fact]
		public void AppendToAnEmptyBufferAddsTheLine()
		{
			object buffer = Internals.New("LineBuffer2");
			object line = Line(4);
			Internals.Call(buffer, "Append", line);
			Assert.Same(line, Rows(buffer)[0]);
		}

		[Fact]
		public void RemovingALineBeforeTheOriginKeepsTheRowOrder()
		{
			object[] l = { Line(1), Line(1), Line(1), Line(1) };
			object buffer = Lines(l);
			Internals.Call(buffer, "RemoveLines", 3, 1);
			Assert.Equal(new[] { l[2], l[3], l[0] }, Rows(buffer));
		}

		/// <summary>
		/// A line inserted at a row stored before the origin, and one inserted at row 0, stand at
		/// the row asked for.
		/// </summary>
		[Fact]
		public void InsertingALineKeepsTheRowOrder()
		{
			object[] l = { Line(1), Line(1), Line(1), Line(1) };
			object buffer = Lines(l);
			object x = Line(1);
			Internals.Call(buffer, "InsertAt", 3, x);
			Assert.Equal(new[] { l[2], l[3], l[0], x, l[1] }, Rows(buffer));
			object y = Line(1);
			Internals.Call(buffer, "InsertAt", 0, y);
			Assert.Equal(new[] { y, l[2], l[3], l[0], x, l[1] }, Rows(buffer));
		}
	}
}
