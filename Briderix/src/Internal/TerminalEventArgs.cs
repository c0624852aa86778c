using System;
using Briderix.Emulation;

namespace Briderix.Internal
{
	/// <summary>
	/// Text to show at the cursor. Only the first Count characters of Chars are valid, and the
	/// parser may reuse the array after the handler returns.
	/// </summary>
	internal class DisplayEventArgs : EventArgs
	{
		public readonly char[] Chars;
		public readonly int Count;

		public DisplayEventArgs( char[] chars,int count )
		{
			Chars = chars;
			Count = count;
		}
	}

	/// <summary>
	/// A cursor move, or an edit at the cursor. Relative moves by X columns and Y rows, Absolute
	/// goes to the 1-based column X or row Y, None leaves that axis alone; Insert and Delete insert
	/// or delete X characters or Y lines at the cursor. Scroll is true for index and reverse index,
	/// which scroll the region at its edge instead of stopping there.
	/// </summary>
	internal class CursorEventArgs : EventArgs
	{
		public readonly int X;
		public readonly int Y;
		public readonly MoveCursor MoveX;
		public readonly MoveCursor MoveY;
		public readonly bool Scroll;

		public CursorEventArgs( int x,int y,MoveCursor moveX,MoveCursor moveY,bool scroll )
		{
			X = x;
			Y = y;
			MoveX = moveX;
			MoveY = moveY;
			Scroll = scroll;
		}
	}

	/// <summary>
	/// A change of the character rendition (SGR) or of the cursor line's size. Style changes carry
	/// the style and whether it is set (Normal set means every style and colour back to default);
	/// colour changes carry the new colour in Foreground or Background (Empty is the default
	/// colour), and null for the colour that stays.
	/// </summary>
	internal class AttributeEventArgs : EventArgs
	{
		public readonly Styles Style;
		public readonly bool On;
		public readonly AnsiColor.Color? Foreground;
		public readonly AnsiColor.Color? Background;

		public AttributeEventArgs( Styles style,bool on )
		{
			Style = style;
			On = on;
		}

		public AttributeEventArgs( AnsiColor.Color? foreground,AnsiColor.Color? background )
		{
			Foreground = foreground;
			Background = background;
		}
	}

	/// <summary>
	/// An erase of part of the display or line; Count is the number of characters for Characters.
	/// </summary>
	internal class EraseEventArgs : EventArgs
	{
		internal enum EraseEvent
		{
			DisplayAllBelow,
			DisplayAllAbove,
			DisplayAll,
			LineToRight,
			LineToLeft,
			LineAll,
			Characters
		}

		public readonly EraseEvent Range;
		public readonly Erase Erase;
		public readonly int Count;

		public EraseEventArgs( EraseEvent range,Erase erase,int count )
		{
			Range = range;
			Erase = erase;
			Count = count;
		}
	}

	/// <summary>
	/// Bytes the terminal sends back to the host (answers, reports and keys).
	/// </summary>
	internal class WriteResponseEventArgs : EventArgs
	{
		public readonly byte[] Buffer;
		public readonly int Offset;
		public readonly int Count;

		public WriteResponseEventArgs( byte[] buffer,int offset,int count )
		{
			Buffer = buffer;
			Offset = offset;
			Count = count;
		}
	}

	internal class SystemEventArgs : EventArgs
	{
		public readonly SysEvent Event;

		public SystemEventArgs( SysEvent e )
		{
			Event = e;
		}
	}

	/// <summary>
	/// ScrollRegion carries the 1-based Top and Bottom rows (0 for the full screen), ScreenSize the
	/// Columns and Rows (0 keeps that size); SaveCursor and RestoreCursor carry nothing.
	/// </summary>
	internal class ScreenEventArgs : EventArgs
	{
		public readonly ScreenAttribute Attribute;
		public readonly int First;
		public readonly int Second;

		public ScreenEventArgs( ScreenAttribute attribute,int first,int second )
		{
			Attribute = attribute;
			First = first;
			Second = second;
		}
	}

	/// <summary>
	/// A character set event for one of G0 to G3.
	/// </summary>
	internal class CharsetEventArgs : EventArgs
	{
		public readonly int Set;

		public CharsetEventArgs( int set )
		{
			Set = set;
		}
	}

	/// <summary>
	/// Designates a character set, and for national sets its replacement table, into G0 to G3.
	/// </summary>
	internal class CharsetDesignateEventArgs : CharsetEventArgs
	{
		public readonly VtCharSet CharSet;
		public readonly NationalCharSet NationalCharSet;

		public CharsetDesignateEventArgs( int set,VtCharSet charSet,NationalCharSet nationalCharSet )
			: base( set )
		{
			CharSet = charSet;
			NationalCharSet = nationalCharSet;
		}
	}

	/// <summary>
	/// Invokes G0 to G3 into GL or GR (locking shift), or into GL for the next character only
	/// (single shift).
	/// </summary>
	internal class CharsetInvokeEventArgs : CharsetEventArgs
	{
		public readonly bool Right;
		public readonly bool SingleShift;

		public CharsetInvokeEventArgs( int set,bool right,bool singleShift )
			: base( set )
		{
			Right = right;
			SingleShift = singleShift;
		}
	}

	/// <summary>
	/// Asks for another parser: the level and control bits to switch to (Unchanged keeps them).
	/// The bytes after the request are left unparsed for the new parser.
	/// </summary>
	internal class ParserEventArgs : EventArgs
	{
		public readonly TerminalLevel Level;
		public readonly ControlBits ControlBits;

		public ParserEventArgs( TerminalLevel level,ControlBits controlBits )
		{
			Level = level;
			ControlBits = controlBits;
		}
	}

	/// <summary>
	/// Asks for a report that needs the screen's state, such as the cursor position.
	/// </summary>
	internal class ReportEventArgs : EventArgs
	{
		public readonly ReportEventType Type;

		public ReportEventArgs( ReportEventType type )
		{
			Type = type;
		}
	}
}
