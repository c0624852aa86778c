/*
 * Parses VT52 escape sequences on top of the base terminal, turning each command into an event,
 * and encodes VT52 sequences for outgoing keys. Parse lets the base class consume input until it
 * returns ESC, then reads the command byte itself. _inEscape, _inDirectAddress and _pendingRow
 * carry over between calls, so a sequence split by the end of the input resumes on the next Parse.
 * The KeyPad mode set by ESC = and ESC > decides what SendKey emits for keypad keys.
 */
using System;
using System.Windows.Forms;
using Briderix.Emulation;

namespace Briderix.Internal
{
	/// <summary>
	/// VT52 support
	/// </summary>
	internal class Vt52Parser : TtyTerminal
	{
		/// <summary>
		/// While set, Parse skips the base parser and reads the command byte directly; cleared once
		/// the command is handled.
		/// </summary>
		private bool _inEscape = false;

		/// <summary>
		/// Set while a direct cursor address still waits for its row or column byte.
		/// </summary>
		private bool _inDirectAddress = false;

		/// <summary>
		/// Row byte already read for a pending direct cursor address, or -1 if none.
		/// </summary>
		private int _pendingRow = -1;
		
		public Vt52Parser(System.Text.Encoding encoding, CursorKeys cursorKeys, KeyPad keyPad, string answer, NationalCharSet charset)
			: base(encoding, cursorKeys, keyPad, answer, charset)
		{
		}

		public override TerminalType TerminalType { get { return TerminalType.Vt52; } }

		/// <summary>
		/// VT52 command parser
		/// </summary>
		public override int Parse()
		{
			int ch = 0;

			// read chars, parse commands, send events
			while(ch >= 0)
			{
				if (!_inEscape)
				{
					// Any result other than ESC (27), including -1, is returned to the caller
					// unchanged.
					ch = base.Parse();
					if (ch == -1 || ch != 27)
						break;

					_inEscape = true;
				}

				if (_inEscape)
				{
					// Resumes an unfinished ESC Y; while bytes are still missing it returns -1
					// with _inEscape and _inDirectAddress still set.
					if (_inDirectAddress)
					{
						VT52_DirectCursorAddress();
						if (_inDirectAddress)
							return -1;
						_inEscape = false;
						continue;
					}

					ch = ReadCharacter();
					// Input ended after ESC; _inEscape stays set so the next call reads the
					// command byte.
					if (ch == -1)
						break;

					// Cursor arguments below are (column, row, column mode, row mode, flag), with
					// None on the axis that does not move; command bytes with no case are dropped
					// along with the ESC.
					switch((char)ch)
					{
						case 'A':	// Cursor up
							if (CursorEvent != null)
								CursorEvent(this, new CursorEventArgs(0, -1, MoveCursor.None, MoveCursor.Relative, false));
							break;
						case 'B':	// Cursor down
							if (CursorEvent != null)
								CursorEvent(this, new CursorEventArgs(0, 1, MoveCursor.None, MoveCursor.Relative, false));
							break;
						case 'C':	// Cursor right
							if (CursorEvent != null)
								CursorEvent(this, new CursorEventArgs(1, 0, MoveCursor.Relative, MoveCursor.None, false));
							break;
						case 'D':	// Cursor left
							if (CursorEvent != null)
								CursorEvent(this, new CursorEventArgs(-1, 0, MoveCursor.Relative, MoveCursor.None, false));
							break;
						case 'F': // Special char set
							if (CharsetEvent != null)
								CharsetEvent(this, new CharsetDesignateEventArgs(0, VtCharSet.Special, NationalCharSet.Ascii));
							break;
						case 'G': // ASCII char set
							if (CharsetEvent != null)
								CharsetEvent(this, new CharsetDesignateEventArgs(0, VtCharSet.Ascii, NationalCharSet.Ascii));
							break;
						// Coordinates are 1-based, matching the +1 in VT52_DirectCursorAddress.
						case 'H':	// Home
							if (CursorEvent != null)
								CursorEvent(this, new CursorEventArgs(1, 1, MoveCursor.Absolute, MoveCursor.Absolute, false));
							break;
						case 'I':	// Reverse line feed
							if (CursorEvent != null)
								CursorEvent(this, new CursorEventArgs(0, -1, MoveCursor.None, MoveCursor.Relative, true));

							break;
						case 'J':	// Erase to end of display
							if (EraseEvent != null)
								EraseEvent(this, new EraseEventArgs(EraseEventArgs.EraseEvent.DisplayAllBelow, Erase.Display, 0));
							break;
						case 'K':	// Erase to end of line
							if (EraseEvent != null)
								EraseEvent(this, new EraseEventArgs(EraseEventArgs.EraseEvent.LineToRight, Erase.Display, 0));
							break;
						// If the row and column bytes have not both arrived, return -1 with
						// _inEscape and _inDirectAddress still set so the branch above finishes
						// the address later.
						case 'Y':	// direct cursor address
							_inDirectAddress = true;
							VT52_DirectCursorAddress();
							if (_inDirectAddress)
								return -1;
							break;
						case 'Z':	// Identify
							if (WriteResponse != null)
								WriteResponse(this, new WriteResponseEventArgs(new byte[] {27, (byte)'/', (byte)'Z'}, 0, 3));

							break;
						case '=':	// Enter alternate keypad mode
							KeyPad = KeyPad.Application;

							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.KeypadApplication));

							break;
						case '>':	// Exit alternate keypad mode
							KeyPad = KeyPad.Numeric;

							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.KeypadNumeric));

							break;
						// Raises a switch to VT100 with seven-bit controls and returns -1 at once,
						// parsing nothing more in this call.
						case '<':	// Enter vt100 mode
							if (ParserEvent != null)
								ParserEvent(this, new ParserEventArgs(TerminalLevel.Vt100, ControlBits.SevenBit));

							return -1;
						case '^':	// Auto print on
							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.AutoPrintOn));
							break;
						case '_':	// Auto print off
							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.AutoPrintOff));
							break;
						case 'W':	// Printer controller on
							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.PrintControllerOn));
							break;
						case 'X':	// Printer controller off
							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.PrintControllerOff));
							break;
						case ']':	// Print screen (controller mode only)
							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.PrintScreen));
							break;
						case 'V':	// Print cursor line (controller mode only)
							if (SystemEvent != null)
								SystemEvent(this, new SystemEventArgs(SysEvent.PrintCursorLine));
							break;
					}
					
					// ch still holds the non-negative command byte, so the loop returns to the
					// base parser for more input.
					_inEscape = false;
				}
			}

			return ch;
		}

		private void VT52_DirectCursorAddress()
		{
			// Keeping the row in _pendingRow lets a later call read only the column when that byte
			// had not yet arrived.
			if (_pendingRow == -1)
				_pendingRow = ReadCharacter();
			if (_pendingRow == -1)
				return;

			int row = _pendingRow;
			int column = ReadCharacter();
			if (column == -1)
				return;

			_pendingRow = -1;
			_inDirectAddress = false;

			// Both bytes are offset by 32: ESC Y '%' '*' gives row 37 - 32 + 1 = 6 and column 42 -
			// 32 + 1 = 11, and a space maps to 1.
			row = row - 32 + 1;
			column = column - 32 + 1;

			if (CursorEvent != null)
				CursorEvent(this, new CursorEventArgs(column, row, MoveCursor.Absolute, MoveCursor.Absolute, false));
		}

		/// <summary>
		/// Used by the keyboard handlers to process and send a key
		/// </summary>
		public override bool SendKey(Keys key, bool shift, bool control, bool extended)
		{
			// Any key left with null here, such as Return, unshifted F1 to F3 or keypad digits in
			// Numeric mode, goes to the base SendKey.
			byte[] keyb = null;

			switch (key)
			{
				// ESC A to ESC D, the same bytes Parse treats as cursor moves.
				case Keys.Up:
					keyb = new byte[] {27, 65};
					break;
				case Keys.Down:
					keyb = new byte[] {27, 66};
					break;
				case Keys.Right:
					keyb = new byte[] {27, 67};
					break;
				case Keys.Left:
					keyb = new byte[] {27, 68};
					break;
				case Keys.NumLock:
					keyb = new byte[] {27, 80};
					break;
				case Keys.Divide:
					keyb = new byte[] {27, 81};
					break;
				case Keys.Multiply:
					keyb = new byte[] {27, 82};
					break;
				case Keys.Subtract:
					keyb = new byte[] {27, 83};
					break;
				// Digits send ESC ? 'p' to 'y' only in Application mode.
				case Keys.NumPad0:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'p'};
					break;
				case Keys.NumPad1:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'q'};
					break;
				case Keys.NumPad2:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'r'};
					break;
				case Keys.NumPad3:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'s'};
					break;
				case Keys.NumPad4:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'t'};
					break;
				case Keys.NumPad5:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'u'};
					break;
				case Keys.NumPad6:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'v'};
					break;
				case Keys.NumPad7:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'w'};
					break;
				case Keys.NumPad8:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'x'};
					break;
				case Keys.NumPad9:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'y'};
					break;
				// Add is encoded in both modes: Numeric sends '-' with control and ',' without,
				// Application sends ESC ? m or ESC ? l.
				case Keys.Add:
					if (control)
					{
						if (KeyPad == KeyPad.Numeric)
							keyb = new byte[] {(byte)'-'};
						else
							keyb = new byte[] {27, (byte)'?', (byte)'m'};
					}
					else
					{
						if (KeyPad == KeyPad.Numeric)
							keyb = new byte[] {(byte)','};
						else
							keyb = new byte[] {27, (byte)'?', (byte)'l'};
					}
					break;
				case Keys.Decimal:
					if (KeyPad == KeyPad.Application)
						keyb = new byte[] {27, (byte)'?', (byte)'n'};
					break;
				// F1 to F3 send ESC, tab (9) and linefeed (10) only with shift.
				case Keys.F1:
					if (shift)
						keyb = new byte[] {27};		// esc
					break;
				case Keys.F2:	// tab
					if (shift)
						keyb = new byte[] {(byte)9};
					break;
				case Keys.F3:	// linefeed
					if (shift)
						keyb = new byte[] {(byte)10};
					break;
				case Keys.Return:
					break;
			}

			if (keyb != null)
			{
				WriteResponse(this, new WriteResponseEventArgs(keyb, 0, keyb.Length));
				return true;
			}
			else
			{
				return base.SendKey(key, shift, control, extended);
			}
		}
	}
}
