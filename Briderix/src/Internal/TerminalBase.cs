/*
 * Base of the terminal parsers: Write appends incoming bytes to a raw buffer, and the derived
 * Parse pulls characters one at a time with ReadCharacter and reports them through the callback
 * delegates. ReadCharacter decodes bytes with the chosen Encoding through a StreamReader over a
 * second stream. That stream holds only the bytes of a character still incomplete, while C1
 * controls and ESC can come back as raw values for Parse to act on. Write keeps calling Parse
 * until Parse returns a negative value.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Briderix.Internal
{
	/// <summary>
	/// Underlying parser implementation.
	/// </summary>
	internal abstract class TerminalBase
	{
		/********************************************
		 * Variable Declarations
		 ********************************************/
		#region Variables
		private Encoding encoding = Encoding.ASCII;
		private Briderix.Emulation.CursorKeys cursorKeys;
		private Briderix.Emulation.KeyPad keyPad;
		private string answer = string.Empty;
		private Briderix.Emulation.NationalCharSet charset;
		private Briderix.Emulation.ControlBits controlBits;
		protected Briderix.Emulation.State state;
		/// <summary>
		/// Staging bytes for the decoder sr; holds at most the bytes of one character in progress.
		/// </summary>
		private MemoryStream stream;
		/// <summary>
		/// Raw bytes from Write; its Position marks how far ReadCharacter has consumed them.
		/// </summary>
		private MemoryStream buffer;
		private StreamReader sr;

		/// <summary>
		/// Each callback field is also exposed through a property of the same type below, and both
		/// read and write the same delegate.
		/// </summary>
		public DisplayEventHandler DisplayCallback;
		public CursorEventHandler CursorCallback;
		public AttributeEventHandler AttributeCallback;
		public EraseEventHandler EraseCallback;
		public WriteResponseEventHandler WriteResponseCallback;
		public SystemEventHandler SystemCallback;
		public ScreenEventHandler ScreenCallback;
		public CharsetEventHandler CharsetCallback;
		public ParserEventHandler ParserCallback;
		public ReportEventHandler ReportCallback;
		#endregion
/********************************************
		 * Constructors
		 ********************************************/
		#region Constructors
		public TerminalBase( Encoding encoding, Briderix.Emulation.CursorKeys cursorKeys, Briderix.Emulation.KeyPad keyPad, string answer, Briderix.Emulation.NationalCharSet charset )
		{
			this.encoding   = encoding;
			this.cursorKeys = cursorKeys;
			this.keyPad = keyPad;
			this.answer = answer;
			this.charset = charset;

			buffer = new MemoryStream();
			stream = new MemoryStream();
			sr     = new StreamReader( stream, this.encoding );
		}
		#endregion
/********************************************
		 * Methods
		 ********************************************/
		#region Methods
		public abstract int Parse();

		public virtual void Write( byte[] b )
		{
			Write( b, 0, b.Length );
		}

		public virtual void Write( byte[] b, int index, int count )
		{
			// Once everything written earlier has been consumed, the buffer is truncated so that
			// it does not grow across calls.
			if( buffer.Length == buffer.Position )
			{
				buffer.SetLength( 0 );
			}

			// New bytes go at the end while the read position stays put, so unread bytes from
			// earlier calls are parsed first.
			long position = buffer.Position;
			buffer.Seek( 0, SeekOrigin.End );
			buffer.Write( b, index, count );
			buffer.Position = position;

			// Parse returns the character that stopped it, or -1 when input runs out, and the loop
			// calls it again for any non-negative value. A returned ESC is shown as the two
			// characters backslash and e. An exception from Parse resets state to None, and
			// parsing goes on.
			int io = 1;
			while( io >= 0 )
			{
				try
				{
					io = Parse();
					if( io == 0x1b )
					{
						DisplayEvent( this, new DisplayEventArgs( new char[] { '\\', 'e' }, 2 ) );
					}
				}
				catch( Exception )
				{
					state = Briderix.Emulation.State.None;
				}
			}
		}

		#endregion

		/********************************************
		 * Info Props
		 ********************************************/
		#region Info Props
		public bool EndOfStream
		{
			get { return stream.Position == stream.Length; }
		}


		/// <summary>
		/// Returns the raw bytes not yet consumed and moves the read position to the end, so the
		/// next Write truncates the buffer.
		/// </summary>
		public byte[] TakePendingBytes()
		{
			int count = ( int )( buffer.Length - buffer.Position );
			byte[] b = new byte[ count ];
			buffer.Read( b, 0, count );
			return b;
		}


		#endregion
/********************************************
		 * Properties
		 ********************************************/
		#region Properties
		public Encoding Encoding
		{
			get { return encoding; }
			set
			{
				// Discards the unconsumed raw bytes and replaces the reader over the staging
				// stream with one for the new encoding.
				encoding = value;
				TakePendingBytes();
				sr = new StreamReader( stream, encoding );
			}
		}
		#endregion
/********************************************
		 * Events
		 ********************************************/
		#region Events
		public delegate void DisplayEventHandler( object sender, DisplayEventArgs args );

		public delegate void CursorEventHandler( object sender, CursorEventArgs args );

		public delegate void AttributeEventHandler( object sender, AttributeEventArgs args );

		public delegate void EraseEventHandler( object sender, EraseEventArgs args );

		public delegate void WriteResponseEventHandler( object sender, WriteResponseEventArgs args );

		public delegate void SystemEventHandler( object sender, SystemEventArgs args );

		public delegate void ScreenEventHandler( object sender, ScreenEventArgs args );

		public delegate void CharsetEventHandler( object sender, CharsetEventArgs args );

		public delegate void ParserEventHandler( object sender, ParserEventArgs args );

		public delegate void ReportEventHandler( object sender, ReportEventArgs args );

		public DisplayEventHandler DisplayEvent { get { return DisplayCallback; } set { DisplayCallback = value; } }

		public CursorEventHandler CursorEvent { get { return CursorCallback; } set { CursorCallback = value; } }

		public AttributeEventHandler AttributeEvent { get { return AttributeCallback; } set { AttributeCallback = value; } }

		public EraseEventHandler EraseEvent { get { return EraseCallback; } set { EraseCallback = value; } }

		public WriteResponseEventHandler WriteResponse { get { return WriteResponseCallback; } set { WriteResponseCallback = value; } }

		public SystemEventHandler SystemEvent { get { return SystemCallback; } set { SystemCallback = value; } }

		public ScreenEventHandler ScreenEvent { get { return ScreenCallback; } set { ScreenCallback = value; } }

		public CharsetEventHandler CharsetEvent { get { return CharsetCallback; } set { CharsetCallback = value; } }

		public ParserEventHandler ParserEvent { get { return ParserCallback; } set { ParserCallback = value; } }

		public ReportEventHandler ReportEvent { get { return ReportCallback; } set { ReportCallback = value; } }
		#endregion
/********************************************
		 * Terminal Props
		 ********************************************/
		#region Terminal Props

		public Briderix.Emulation.ControlBits ControlBits
		{
			get { return controlBits; }
			set { controlBits = value; }
		}

		public abstract Briderix.Emulation.TerminalType TerminalType
		{
			get;
		}

		public Briderix.Emulation.CursorKeys CursorKeys
		{
			get { return cursorKeys; }
			set { cursorKeys = value; }
		}

		public Briderix.Emulation.KeyPad KeyPad
		{
			get { return keyPad; }
			set { keyPad = value; }
		}

		public string Answer
		{
			get { return answer; }
			set { answer = value; }
		}

		public Briderix.Emulation.NationalCharSet NationalCharSet
		{
			get { return charset; }
			set { charset = value; }
		}

		/// <summary>
		/// Returns a character the reader already holds first; otherwise it reads raw bytes until
		/// one completes a character. A 0 byte is returned as 0, and -1 means no input is left.
		/// </summary>
		public int ReadCharacter()
		{
			if( !sr.EndOfStream )
			{
				return sr.Read();
			}

			int b = buffer.ReadByte();
			while( b > 0 )
			{
				// With seven-bit controls and ASCII encoding, byte 155 is returned as ESC (27).
				if( b == 155 &&
					ControlBits == Briderix.Emulation.ControlBits.SevenBit &&
					Encoding.CodePage == Encoding.ASCII.CodePage )
				{
					b = 27;
				}

				// With ASCII encoding, each byte is returned as it is without going through the
				// decoder; so is a C1 code or ESC that does not fall inside a multi-byte character.
				if( ( ( b >= 0x84 && b <= 0x9f ) || b == 0x1b ) &&
					stream.Length == 0 ||
					Encoding.CodePage == Encoding.ASCII.CodePage )
				{
					break;
				}

				// The byte is written at the current position and the position is restored, so the
				// reader sees it as its next input.
				long position = stream.Position;
				stream.WriteByte( ( byte )b );
				stream.Position = position;

				if( !sr.EndOfStream )
				{
					// Once a character comes out, stream is emptied so it holds only the bytes of
					// a character not yet complete.
					stream.SetLength( 0 );
					b = sr.Read();
					break;
				}

				b = buffer.ReadByte();
			}
			return b;
		}

		/// <summary>
		/// Returns the code point unchanged except for seven listed values; for example, 0xa8 gives
		/// 0xa4 and 0xdd gives 0x178.
		/// </summary>
		private int Remap( int ch )
		{
			switch( ch )
			{
			case 0xa0: return 9618;
			case 0xa8: return 0xa4;
			case 0xd7: return 0x152;
			case 0xdd: return 0x178;
			case 0xf7: return 0x153;
			case 0xfd: return 0xff;
			case 0xff: return 9619;
			}
			return ch;
		}
		#endregion
/********************************************
		 * Virtual methods
		 ********************************************/
		#region Virtual Methods
		#region SendKey
		public virtual bool SendKey( Keys key, bool shift, bool control, bool extended )
		{
			// Returns false for every key; derived terminals can override this.
			return false;
		}
		#endregion
		#endregion
	}
}
