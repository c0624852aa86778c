/*
 * Turns the host's VT100, VT220 and VT300 escape sequences into terminal events and turns keys
 * into the sequences such a terminal sends. Parse passes plain text through the base parser, then
 * dispatches each character by the current state to the handler for escape, CSI or string
 * sequences. The parameters, private marker and intermediates are fields, so a sequence split
 * across calls carries on. Recognized sequences raise cursor, attribute, erase, charset, screen,
 * system, report or parser events, and answers go out through Respond and WriteResponse; every
 * event is raised only when a handler is attached. A parser request sets a flag that makes Parse
 * return -1, so the bytes after it wait for the new parser.
 */
using System.Text;
using System.Windows.Forms;
using Briderix.Emulation;

namespace Briderix.Internal
{
	/// <summary>
	/// VT100, VT220 and VT300 escape sequences (ESC, CSI, OSC and DCS) over the plain text of
	/// TtyTerminal. A sequence split across writes goes on where it stopped: the state, the
	/// parameters and the intermediates are kept between Parse calls.
	/// </summary>
	internal abstract class Vt300Base : TtyTerminal
	{
		/// <summary>
		/// ReadCSI stops advancing at index 15, so any digits after the sixteenth parameter keep
		/// adding into the last slot.
		/// </summary>
		const int MaxParameters = 16;

		/// <summary>
		/// SGR colours 30 to 37 and 40 to 47 in ANSI order.
		/// </summary>
		static readonly AnsiColor.Color[] AnsiOrder = { AnsiColor.Color.Black, AnsiColor.Color.Red, AnsiColor.Color.Green, AnsiColor.Color.Yellow,
			AnsiColor.Color.Blue, AnsiColor.Color.Magenta, AnsiColor.Color.Cyan, AnsiColor.Color.White };

		/// <summary>
		/// Values of the CSI sequence being read, built digit by digit. ProcessEscape supplies a
		/// fresh zeroed array at each CSI, so every value starts at 0 and an omitted one reads as
		/// 0.
		/// </summary>
		int[] parameter = new int[ MaxParameters ];
		/// <summary>
		/// Index of the parameter being read, not a count: it equals the number of ';' seen, so
		/// ReadCSI passes parameterlen + 1.
		/// </summary>
		int parameterlen;
		/// <summary>
		/// Set by any digit or ';'. Without it ProcessCSI gets a length of 0, which is how CSI m
		/// and CSI 0m differ in length while reading the same value.
		/// </summary>
		bool parameterSeen;

		/// <summary>
		/// Private marker ('?' or '>') of the CSI sequence being read, or 0.
		/// </summary>
		protected char privateMarker;

		/// <summary>
		/// Intermediates of the sequence being read ('(', '#', ' ', '$', '"', '!' ...), or 0.
		/// </summary>
		protected char intermediate;
		/// <summary>
		/// Second intermediate of an escape sequence, keeping only the last one. Designate reads it
		/// to tell ESC ( % 6 (Portuguese) from ESC ( 6.
		/// </summary>
		protected char intermediate2;

		/// <summary>
		/// Set when another parser was asked for; Parse then stops and leaves the rest unread.
		/// </summary>
		bool handedOff;

		protected Vt300Base( Encoding encoding, CursorKeys cursorKeys, KeyPad keyPad, string answer, NationalCharSet charset )
			: base( encoding, cursorKeys, keyPad, answer, charset )
		{
		}

		/// <summary>
		/// ProcessCSI's device attributes answer picks the VT100, VT220 or VT300 reply from this
		/// value.
		/// </summary>
		public abstract override TerminalType TerminalType
		{
			get;
		}

		/// <summary>
		/// Reads text and sequences until the data runs out (-1) or another parser is asked for.
		/// </summary>
		public override int Parse()
		{
			// Each pass handles one character. The loop ends only when input runs out or a parser
			// hand-off was requested.
			while( true )
			{
				// Outside a sequence the base parser takes the character first, and what it
				// returns is treated as a control; inside a sequence, characters are read raw with
				// ReadCharacter.
				int ch = ( state == State.None ) ? base.Parse() : ReadCharacter();
				if( ch < 0 )
				{
					return ch;
				}
				switch( state )
				{
					case State.None:
						ProcessControl( ch );
						break;
					case State.ReadingEscape1:
						// The state is reset first so that a final such as '[' or ']' can set the
						// next state itself, while any other final ends the sequence.
						state = State.None;
						ProcessEscape( (char)ch );
						break;
					case State.ReadingEscape2:
						ProcessEscape2( (char)ch );
						break;
					case State.ReadingCSI:
						ReadCSI( (char)ch );
						break;
					default:
						ReadString( ch );
						break;
				}
				// RaiseParser sets the flag. Returning -1 here leaves every byte after the
				// requesting sequence unread, and clearing the flag lets this parser run again
				// later.
				if( handedOff )
				{
					handedOff = false;
					return -1;
				}
			}
		}

		/// <summary>
		/// The controls TtyTerminal leaves to its caller: ESC, SO, SI and the C1 codes, each of which
		/// stands for ESC and the code less 0x40.
		/// </summary>
		void ProcessControl( int ch )
		{
			if( ch == 0x1b )
			{
				state = State.ReadingEscape1;
				// Intermediates left from an earlier sequence must not change how the new one is
				// read.
				intermediate = intermediate2 = (char)0;
			}
			else if( ch == 0x0e || ch == 0x0f )
			{
				// SO (0x0e) invokes G1 into GL and SI (0x0f) invokes G0, both as locking shifts.
				RaiseCharset( new CharsetInvokeEventArgs( ch == 0x0e ? 1 : 0, false, false ) );
			}
			else if( ch >= 0x80 && ch <= 0x9f )
			{
				// A C1 code acts as its 7-bit escape pair: 0x9b - 0x40 gives '[' (CSI), 0x9d gives
				// ']' (OSC), 0x90 gives 'P' (DCS).
				ProcessEscape( (char)( ch - 0x40 ) );
			}
		}

		void ProcessEscape( char c )
		{
			switch( c )
			{
				case '[':
					state = State.ReadingCSI;
					parameterlen = 0;
					parameterSeen = false;
					// A new array is needed because ReadCSI adds digits onto the current value.
					parameter = new int[ MaxParameters ];
					privateMarker = intermediate = (char)0;
					return;
				case ']':
					state = State.ReadingOSC;
					return;
				case 'P':
					state = State.ReadingDCS;
					return;
				case '7':
					RaiseScreen( ScreenAttribute.SaveCursor, 0, 0 );
					return;
				case '8':
					RaiseScreen( ScreenAttribute.RestoreCursor, 0, 0 );
					return;
				case 'D':	// index
					// Index and reverse index move one row with Scroll set, so at the region's
					// edge the region scrolls instead.
					RaiseCursor( new CursorEventArgs( 0, 1, MoveCursor.None, MoveCursor.Relative, true ) );
					return;
				case 'E':	// next line
					// Next line goes to absolute column 1 and one row down, scrolling like index.
					RaiseCursor( new CursorEventArgs( 1, 1, MoveCursor.Absolute, MoveCursor.Relative, true ) );
					return;
				case 'M':	// reverse index
					RaiseCursor( new CursorEventArgs( 0, -1, MoveCursor.None, MoveCursor.Relative, true ) );
					return;
				case 'H':
					RaiseSystem( SysEvent.TabSetCurrent );
					return;
				case 'c':
					RaiseSystem( SysEvent.HardReset );
					return;
				case '=':
					// The KeyPad property is changed as well as reported because SendKey reads it
					// to choose keypad sequences.
					KeyPad = KeyPad.Application;
					RaiseSystem( SysEvent.KeypadApplication );
					return;
				case '>':
					KeyPad = KeyPad.Numeric;
					RaiseSystem( SysEvent.KeypadNumeric );
					return;
				case 'N':	// single shifts
				case 'O':
					RaiseCharset( new CharsetInvokeEventArgs( c == 'N' ? 2 : 3, false, true ) );
					return;
				case 'n':	// locking shifts into GL
				case 'o':
					RaiseCharset( new CharsetInvokeEventArgs( c == 'n' ? 2 : 3, false, false ) );
					return;
				case '~':	// locking shifts into GR
				case '}':
				case '|':
					RaiseCharset( new CharsetInvokeEventArgs( c == '~' ? 1 : c == '}' ? 2 : 3, true, false ) );
					return;
			}
			// An intermediate byte hands the sequence to ProcessEscape2. Any other final is
			// ignored, and the state is already None.
			if( c >= 0x20 && c <= 0x2f )
			{
				intermediate = c;
				state = State.ReadingEscape2;
			}
		}

		/// <summary>
		/// Escape sequences with an intermediate: character set designation, line size and the
		/// choice of 7-bit or 8-bit controls.
		/// </summary>
		void ProcessEscape2( char c )
		{
			// Further intermediates keep the sequence open; only the last one is kept.
			if( c >= 0x20 && c <= 0x2f )
			{
				intermediate2 = c;
				return;
			}
			// Any final ends the sequence, known or not.
			state = State.None;
			switch( intermediate )
			{
				case '(':
				case ')':
				case '*':
				case '+':
					// '(' to '+' select G0 to G3: '(' gives 0 and '+' gives 3.
					Designate( intermediate - '(', c );
					break;
				case '-':
				case '.':
				case '/':
					// 96-character sets: only the supplemental set
					if( c == 'A' || c == '<' )
					{
						// '-' to '/' designate into G1 to G3, since the intermediate minus ','
						// gives 1 to 3.
						RaiseCharset( new CharsetDesignateEventArgs( intermediate - ',', VtCharSet.Supplemental, NationalCharSet.Ascii ) );
					}
					break;
				case '#':
					switch( c )
					{
						case '3':
							RaiseAttribute( new AttributeEventArgs( Styles.DoubleHighTop, true ) );
							break;
						case '4':
							RaiseAttribute( new AttributeEventArgs( Styles.DoubleHighBottom, true ) );
							break;
						case '5':
							// ESC # 5 clears all double sizes, returning the line to single width
							// and height.
							RaiseAttribute( new AttributeEventArgs( Styles.DoubleWide | Styles.DoubleHighTop | Styles.DoubleHighBottom, false ) );
							break;
						case '6':
							RaiseAttribute( new AttributeEventArgs( Styles.DoubleWide, true ) );
							break;
					}
					break;
				case ' ':
					if( c == 'F' || c == 'G' )
					{
						// ESC SP F selects 7-bit controls and ESC SP G selects 8-bit ones; Respond
						// reads ControlBits for every answer.
						ControlBits = ( c == 'F' ) ? ControlBits.SevenBit : ControlBits.EightBit;
					}
					break;
			}
		}

		void Designate( int set, char c )
		{
			// ASCII in both tables is the default, which 'B' keeps.
			VtCharSet charSet = VtCharSet.Ascii;
			NationalCharSet national = NationalCharSet.Ascii;
			switch( c )
			{
				case 'B': break;
				case '0': charSet = VtCharSet.Special; break;
				case '<': charSet = VtCharSet.Supplemental; break;
				case 'A': national = NationalCharSet.British; break;
				case '4': national = NationalCharSet.Dutch; break;
				case 'C':
				case '5': national = NationalCharSet.Finnish; break;
				case 'R': national = NationalCharSet.French; break;
				case 'Q': national = NationalCharSet.FrenchCanadian; break;
				case 'K': national = NationalCharSet.German; break;
				case 'Y': national = NationalCharSet.Italian; break;
				case 'E':
				case '`': national = NationalCharSet.NorwegianDanish; break;
				case '6': national = ( intermediate2 == '%' ) ? NationalCharSet.Portuguese : NationalCharSet.NorwegianDanish; break;
				case 'Z': national = NationalCharSet.Spanish; break;
				case 'H':
				case '7': national = NationalCharSet.Swedish; break;
				case '=': national = NationalCharSet.Swiss; break;
				// No event is raised for an unknown final.
				default: return;
			}
			RaiseCharset( new CharsetDesignateEventArgs( set, charSet, national ) );
		}

		/// <summary>
		/// Collects parameters, a private marker and an intermediate up to the final character; a
		/// missing parameter reads as 0. ESC inside the sequence starts a new one.
		/// </summary>
		void ReadCSI( char c )
		{
			if( c >= '0' && c <= '9' )
			{
				parameterSeen = true;
				// Digits are appended to the current value: '1' then '2' gives 1, then 12.
				parameter[ parameterlen ] = parameter[ parameterlen ] * 10 + ( c - '0' );
			}
			else if( c == ';' )
			{
				parameterSeen = true;
				if( parameterlen < MaxParameters - 1 )
				{
					parameterlen++;
				}
			}
			else if( c >= '<' && c <= '?' )
			{
				// A marker anywhere in the sequence replaces the previous one.
				privateMarker = c;
			}
			else if( c >= 0x20 && c <= 0x2f )
			{
				intermediate = c;
			}
			else if( c >= 0x40 && c <= 0x7e )
			{
				state = State.None;
				// Passes 0 when no digit or ';' came, else the separators plus one; CSI ;5H passes
				// 2, with parameter[0] 0 and parameter[1] 5.
				ProcessCSI( c, parameter, parameterSeen ? parameterlen + 1 : 0 );
			}
			else if( c == 0x1b )
			{
				// ESC drops the unfinished sequence and its parameters. Other characters, such as
				// C0 controls, are ignored here.
				state = State.ReadingEscape1;
				intermediate = intermediate2 = (char)0;
			}
		}

		/// <summary>
		/// OSC and DCS strings are read and dropped up to ST (ESC \ or 0x9c); OSC also ends at BEL.
		/// </summary>
		void ReadString( int ch )
		{
			// After an ESC inside a string, a backslash completes ST. Any other character ends the
			// string and is taken as the final of a new escape, so ESC [ starts a CSI.
			if( state == State.ReadingDCSST )
			{
				state = State.None;
				if( ch != '\\' )
				{
					ProcessEscape( (char)ch );
				}
			}
			else if( ch == 0x1b )
			{
				// One state follows ESC in both OSC and DCS, since the next character ends the
				// string either way.
				state = State.ReadingDCSST;
			}
			else if( ch == 0x9c || ( ch == 0x07 && state == State.ReadingOSC ) )
			{
				// 0x9c is the 8-bit ST. BEL ends only OSC; inside DCS it is dropped with the
				// string.
				state = State.None;
			}
		}

		/// <summary>
		/// Acts on a CSI sequence. Returns false for a sequence it does not know.
		/// </summary>
		public virtual bool ProcessCSI( char final, int[] parameter, int parameterlen )
		{
			// An absent first parameter reads as 0, and count turns 0 into 1: CSI A and CSI 0A
			// move one row, CSI 5A moves five.
			int first = ( parameterlen > 0 ) ? parameter[0] : 0;
			int count = ( first == 0 ) ? 1 : first;
			switch( final )
			{
				case 'A':
					RaiseCursor( new CursorEventArgs( 0, -count, MoveCursor.None, MoveCursor.Relative, false ) );
					break;
				case 'B':
					RaiseCursor( new CursorEventArgs( 0, count, MoveCursor.None, MoveCursor.Relative, false ) );
					break;
				case 'C':
					RaiseCursor( new CursorEventArgs( count, 0, MoveCursor.Relative, MoveCursor.None, false ) );
					break;
				case 'D':
					RaiseCursor( new CursorEventArgs( -count, 0, MoveCursor.Relative, MoveCursor.None, false ) );
					break;
				case 'H':
				case 'f':
					// The row is the first parameter and the column the second, each 0 or absent
					// meaning 1: CSI 3;7H goes to row 3, column 7, and CSI H goes to 1,1.
					int column = ( parameterlen > 1 && parameter[1] != 0 ) ? parameter[1] : 1;
					RaiseCursor( new CursorEventArgs( column, count, MoveCursor.Absolute, MoveCursor.Absolute, false ) );
					break;
				case '@':
					RaiseCursor( new CursorEventArgs( count, 0, MoveCursor.Insert, MoveCursor.None, false ) );
					break;
				case 'P':
					RaiseCursor( new CursorEventArgs( count, 0, MoveCursor.Delete, MoveCursor.None, false ) );
					break;
				case 'L':
					RaiseCursor( new CursorEventArgs( 0, count, MoveCursor.None, MoveCursor.Insert, false ) );
					break;
				case 'M':
					RaiseCursor( new CursorEventArgs( 0, count, MoveCursor.None, MoveCursor.Delete, false ) );
					break;
				case 'J':
				case 'K':
					// Only 0 to 2 are valid. first is added to the first display or line value of
					// the enum, so CSI 2J gives DisplayAll and CSI 1K gives LineToLeft.
					if( first > 2 )
					{
						return false;
					}
					EraseEventArgs.EraseEvent range = (EraseEventArgs.EraseEvent)( ( final == 'J' ? EraseEventArgs.EraseEvent.DisplayAllBelow : EraseEventArgs.EraseEvent.LineToRight ) + first );
					// '?' marks the selective forms; otherwise J erases the display and K erases
					// normally.
					Erase erase = ( privateMarker == '?' ) ? Erase.Selective : ( final == 'J' ) ? Erase.Display : Erase.Normal;
					if( EraseEvent != null )
					{
						EraseEvent( this, new EraseEventArgs( range, erase, 0 ) );
					}
					break;
				case 'X':
					if( EraseEvent != null )
					{
						EraseEvent( this, new EraseEventArgs( EraseEventArgs.EraseEvent.Characters, Erase.Normal, count ) );
					}
					break;
				case 'm':
					// With no parameters, the single pass reads parameter[0], which is 0, so CSI m
					// resets all renditions. Otherwise each parameter is applied in order.
					for( int i = 0; i < System.Math.Max( 1, parameterlen ); i++ )
					{
						SelectGraphicRendition( parameter[i] );
					}
					break;
				case 'r':
					// Top and bottom rows; an absent bottom passes 0.
					RaiseScreen( ScreenAttribute.ScrollRegion, first, ( parameterlen > 1 ) ? parameter[1] : 0 );
					break;
				case 't':
					// CSI n t sets the row count and keeps the columns; CSI n $| below sets the
					// columns and keeps the rows.
					RaiseScreen( ScreenAttribute.ScreenSize, 0, first );
					break;
				case '|':
					if( intermediate != '$' )
					{
						return false;
					}
					RaiseScreen( ScreenAttribute.ScreenSize, first, 0 );
					break;
				case 'h':
				case 'l':
					// With no parameters no mode changes. SetMode reads privateMarker to choose
					// between DEC private and ANSI modes.
					for( int i = 0; i < parameterlen; i++ )
					{
						SetMode( parameter[i], final == 'h' );
					}
					break;
				case 'n':
					// 5 asks for status and 6 for the cursor position. The answer needs the
					// screen's state, so it is left to the ReportEvent handler.
					if( first == 5 || first == 6 )
					{
						if( ReportEvent != null )
						{
							ReportEvent( this, new ReportEventArgs( first == 5 ? ReportEventType.Status : ReportEventType.CursorPosition ) );
						}
						break;
					}
					return false;
				case 'c':
					// Only primary device attributes are answered; a marker or a nonzero parameter
					// makes this a different request.
					if( privateMarker != (char)0 || first != 0 )
					{
						return false;
					}
					Respond( TerminalType == TerminalType.Vt100 ? "\x1b[?1;2c" :
						( TerminalType == TerminalType.Vt220_7 || TerminalType == TerminalType.Vt220_8 ) ? "\x1b[?62;1;2;6;8c" : "\x1b[?63;1;2;6;8c" );
					break;
				case 'g':
					if( first == 0 || first == 3 )
					{
						// 0 clears the tab stop at the cursor; 3 clears every tab stop.
						RaiseSystem( first == 0 ? SysEvent.TabClearCurrent : SysEvent.TabClearAll );
						break;
					}
					return false;
				case 'i':
					return MediaCopy( first );
				case 'p':
					if( intermediate == '!' )
					{
						RaiseSystem( SysEvent.SoftReset );
						break;
					}
					if( intermediate == '"' && first >= 61 && first <= 64 )
					{
						// 61 selects VT100, 62 VT220, and 63 or 64 VT320. VT100 always uses 7-bit
						// controls; for the others a second parameter of 1 selects 7-bit. So CSI
						// 62;1"p gives VT220 7-bit and CSI 63"p gives VT320 8-bit.
						TerminalLevel level = ( first == 61 ) ? TerminalLevel.Vt100 : ( first == 62 ) ? TerminalLevel.Vt220 : TerminalLevel.Vt320;
						ControlBits bits = ( level == TerminalLevel.Vt100 || ( parameterlen > 1 && parameter[1] == 1 ) ) ? ControlBits.SevenBit : ControlBits.EightBit;
						RaiseParser( level, bits );
						break;
					}
					return false;
				default:
					return false;
			}
			return true;
		}

		void SelectGraphicRendition( int p )
		{
			if( p >= 30 && p <= 37 )
			{
				// The colour indexes AnsiOrder, and the other colour stays null so it is
				// unchanged: 34 gives a Blue foreground and 41 a Red background.
				RaiseAttribute( new AttributeEventArgs( AnsiOrder[ p - 30 ], null ) );
			}
			else if( p >= 40 && p <= 47 )
			{
				RaiseAttribute( new AttributeEventArgs( null, AnsiOrder[ p - 40 ] ) );
			}
			else if( p == 39 || p == 49 )
			{
				RaiseAttribute( p == 39 ? new AttributeEventArgs( AnsiColor.Color.Empty, null ) : new AttributeEventArgs( null, AnsiColor.Color.Empty ) );
			}
			else
			{
				// Styles share their last digits: p % 20 picks the style and p below 20 sets it,
				// so 4 sets underline and 24 clears it.
				bool on = p < 20;
				switch( p % 20 )
				{
					case 0:
						// Only 0 resets; 20 does nothing.
						if( p == 0 )
						{
							RaiseAttribute( new AttributeEventArgs( Styles.Normal, true ) );
						}
						break;
					case 1:
					case 2:
						// 1 sets bold, 22 clears it; 2 (faint) and 21 are not VT renditions
						if( p == 1 || p == 22 )
						{
							RaiseAttribute( new AttributeEventArgs( Styles.Bold, on ) );
						}
						break;
					case 4:
						RaiseAttribute( new AttributeEventArgs( Styles.Underline, on ) );
						break;
					case 5:
						RaiseAttribute( new AttributeEventArgs( Styles.Blink, on ) );
						break;
					case 7:
						RaiseAttribute( new AttributeEventArgs( Styles.Inverse, on ) );
						break;
				}
			}
		}

		void SetMode( int mode, bool set )
		{
			if( privateMarker == '?' )
			{
				switch( mode )
				{
					case 1:
						// CursorKeys is stored as well as reported because SendKey builds the
						// cursor sequences from it.
						CursorKeys = set ? CursorKeys.Application : CursorKeys.Normal;
						RaiseSystem( set ? SysEvent.CursorKeysApplication : SysEvent.CursorKeysNormal );
						break;
					case 2:
						// Resetting mode 2 hands off to a VT52 parser; setting it does nothing
						// here.
						if( !set )
						{
							RaiseParser( TerminalLevel.Vt52, ControlBits.Unchanged );
						}
						break;
					case 3:
						RaiseSystem( set ? SysEvent.Columns132 : SysEvent.Columns80 );
						break;
					case 4:
						RaiseSystem( set ? SysEvent.SmoothScroll : SysEvent.JumpScroll );
						break;
					case 5:
						RaiseSystem( set ? SysEvent.InvertOn : SysEvent.InvertOff );
						break;
					case 6:
						RaiseSystem( set ? SysEvent.OriginScrolling : SysEvent.OriginScreen );
						break;
					case 7:
						RaiseSystem( set ? SysEvent.AutoWrapOn : SysEvent.AutoWrapOff );
						break;
					case 8:
						RaiseSystem( set ? SysEvent.AutoRepeatOn : SysEvent.AutoRepeatOff );
						break;
					case 25:
						RaiseSystem( set ? SysEvent.CursorOn : SysEvent.CursorOff );
						break;
					case 66:
						KeyPad = set ? KeyPad.Application : KeyPad.Numeric;
						RaiseSystem( set ? SysEvent.KeypadApplication : SysEvent.KeypadNumeric );
						break;
				}
			}
			else
			{
				// ANSI modes: 4 is insert or replace, 20 is newline (CR LF) or CR only.
				switch( mode )
				{
					case 4:
						RaiseSystem( set ? SysEvent.InsertMode : SysEvent.ReplaceMode );
						break;
					case 12:	// send/receive: set means no local echo
						RaiseSystem( set ? SysEvent.LocalEchoOff : SysEvent.LocalEchoOn );
						break;
					case 20:
						RaiseSystem( set ? SysEvent.CrLf : SysEvent.CrOnly );
						break;
				}
			}
		}

		bool MediaCopy( int p )
		{
			SysEvent e;
			// '?' forms print the cursor line or switch auto print; plain forms print the screen
			// or switch the printer controller. CSI i, with first 0, prints the screen.
			if( privateMarker == '?' )
			{
				if( p == 1 ) e = SysEvent.PrintCursorLine;
				else if( p == 4 ) e = SysEvent.AutoPrintOff;
				else if( p == 5 ) e = SysEvent.AutoPrintOn;
				else return false;
			}
			else
			{
				if( p == 0 ) e = SysEvent.PrintScreen;
				else if( p == 4 ) e = SysEvent.PrintControllerOff;
				else if( p == 5 ) e = SysEvent.PrintControllerOn;
				else return false;
			}
			// Unknown values have already returned false without raising anything.
			RaiseSystem( e );
			return true;
		}

		/// <summary>
		/// Sends a 7-bit sequence to the host; with 8-bit controls ESC and the next character go
		/// as one C1 code (ESC [ as CSI, ESC O as SS3).
		/// </summary>
		protected void Respond( string sequence )
		{
			if( ControlBits == ControlBits.EightBit && sequence.Length > 1 && sequence[0] == '\x1b' )
			{
				// Under 8-bit controls the leading ESC pair becomes one C1 character: ESC [ (0x5b)
				// gives 0x9b and ESC O (0x4f) gives 0x8f.
				sequence = (char)( sequence[1] + 0x40 ) + sequence.Substring( 2 );
			}
			byte[] bytes = new byte[ sequence.Length ];
			for( int i = 0; i < bytes.Length; i++ )
			{
				// Each character becomes one byte. The sequences built in this class stay below
				// 0x100, so their characters fit.
				bytes[i] = (byte)sequence[i];
			}
			if( WriteResponse != null )
			{
				WriteResponse( this, new WriteResponseEventArgs( bytes, 0, bytes.Length ) );
			}
		}

		void RaiseCursor( CursorEventArgs e )
		{
			if( CursorEvent != null )
			{
				CursorEvent( this, e );
			}
		}

		void RaiseAttribute( AttributeEventArgs e )
		{
			if( AttributeEvent != null )
			{
				AttributeEvent( this, e );
			}
		}

		void RaiseCharset( CharsetEventArgs e )
		{
			if( CharsetEvent != null )
			{
				CharsetEvent( this, e );
			}
		}

		void RaiseScreen( ScreenAttribute attribute, int first, int second )
		{
			if( ScreenEvent != null )
			{
				ScreenEvent( this, new ScreenEventArgs( attribute, first, second ) );
			}
		}

		protected void RaiseSystem( SysEvent e )
		{
			if( SystemEvent != null )
			{
				SystemEvent( this, new SystemEventArgs( e ) );
			}
		}

		void RaiseParser( TerminalLevel level, ControlBits bits )
		{
			// The flag is set whether or not a handler is attached, so Parse always stops after
			// the current character.
			handedOff = true;
			if( ParserEvent != null )
			{
				ParserEvent( this, new ParserEventArgs( level, bits ) );
			}
		}

		/// <summary>
		/// Cursor keys (ESC O in application mode, else CSI), PF1 to PF4 on F1 to F4, the editing
		/// keys and F6 to F12 as CSI n ~, and the keypad in application mode (ESC O p to y).
		/// Other keys go to the base handler.
		/// </summary>
		public override bool SendKey( Keys key, bool shift, bool control, bool extended )
		{
			string s = null;
			// Cursor keys follow CursorKeys: ESC O in application mode, CSI otherwise. Respond may
			// then turn either into a C1 code.
			string cursor = ( CursorKeys == CursorKeys.Application ) ? "\x1bO" : "\x1b[";
			bool application = ( KeyPad == KeyPad.Application );
			switch( key )
			{
				case Keys.Up: s = cursor + "A"; break;
				case Keys.Down: s = cursor + "B"; break;
				case Keys.Right: s = cursor + "C"; break;
				case Keys.Left: s = cursor + "D"; break;
				case Keys.F1:
				case Keys.F2:
				case Keys.F3:
				// F1 to F4 send PF1 to PF4 as ESC O P to S in every mode.
				case Keys.F4: s = "\x1bO" + "PQRS"[ key - Keys.F1 ]; break;
				case Keys.F6:
				case Keys.F7:
				case Keys.F8:
				case Keys.F9:
				// F6 to F10 give codes 17 to 21 (F8 sends CSI 19 ~); F11 and F12 skip 22 and use
				// 23 and 24.
				case Keys.F10: s = "\x1b[" + ( 17 + ( key - Keys.F6 ) ) + "~"; break;
				case Keys.F11: s = "\x1b[23~"; break;
				case Keys.F12: s = "\x1b[24~"; break;
				case Keys.Home: s = "\x1b[1~"; break;
				case Keys.Insert: s = "\x1b[2~"; break;
				case Keys.Delete: s = "\x1b[3~"; break;
				case Keys.End: s = "\x1b[4~"; break;
				case Keys.PageUp: s = "\x1b[5~"; break;
				case Keys.PageDown: s = "\x1b[6~"; break;
				// Keypad keys send their own codes only in application mode; otherwise s stays
				// null and the base handler gets them.
				case Keys.Decimal: if( application ) s = "\x1bOn"; break;
				case Keys.Subtract: if( application ) s = "\x1bOm"; break;
				case Keys.Add: if( application ) s = "\x1bOl"; break;
				// Return sends ESC O M only in application mode and with extended set.
				case Keys.Return: if( application && extended ) s = "\x1bOM"; break;
				default:
					if( application && key >= Keys.NumPad0 && key <= Keys.NumPad9 )
					{
						// Digits map from 'p' onward: NumPad3 gives ESC O s.
						s = "\x1bO" + (char)( 'p' + ( key - Keys.NumPad0 ) );
					}
					break;
			}
			if( s == null )
			{
				// Keys with no sequence here go to the base handler; the mapped ones are sent and
				// reported as handled.
				return base.SendKey( key, shift, control, extended );
			}
			Respond( s );
			return true;
		}
	}
}
