/*
 * Wraps the connection stream with telnet handling: reads strip the protocol out of incoming bytes
 * and return only data, and writes escape outgoing data. The first Read sends the initial requests
 * for ClientOptions (WILL/WONT) and ServerOptions (DO/DONT). Each command found while reading goes
 * to ProcessOption, which raises the Telnet events and then, unless a handler already replied,
 * answers the peer and updates the Option states. readBuffer keeps a partly received command
 * between reads, and writeBuffer keeps decoded data that did not fit the caller's buffer.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;

namespace Briderix.Internal
{
	internal class TelnetStream : WrappedStream
	{
		/********************************************
		 * Variables
		 ********************************************/
		#region Variables
		private static byte[]	s_window_size			= { 0x00,0x50,0x00,0x18 }; // 80, 24
		private static byte[]	s_terminal_type			= { 0x00,0x74,0x74,0x79 }; // tty

		private static byte[] IAC			= {	(byte)0xff };
		private static byte[] IAC_IAC		= {	(byte)0xff,(byte)0xff};
		private static byte[] CR				= { (byte)0x0d };
		private static byte[] CRNULL			= { (byte)0x0d,(byte)0x00 };
		private static byte[] CRLF			= { (byte)0x0d,(byte)0x0a };

		/// <summary>
		/// Set on the first Read so that the initial negotiation is sent only once; Reset clears
		/// it.
		/// </summary>
		private bool			sentOption;

		/// <summary>
		/// Set by the two option-sending SendCommand overloads. ProcessOption clears it before
		/// raising CommandReceived and skips its own reply if a handler sent something.
		/// </summary>
		private bool			sentData;

		/// <summary>
		/// Options for this side are negotiated with WILL/WONT and answered on DO/DONT and
		/// subnegotiation; serverOptions belong to the peer and use DO/DONT and WILL/WONT.
		/// </summary>
		private Briderix.Emulation.OptionCollection	myOptions;

		private Briderix.Emulation.OptionCollection	serverOptions;

		/// <summary>
		/// Raw received bytes; after each pass only an incomplete IAC sequence is kept, moved to
		/// the start of the buffer.
		/// </summary>
		private byte[]			readBuffer;

		private int				readCount;

		/// <summary>
		/// Decoded data waiting to be returned; Read copies it out and shifts any remainder to the
		/// front.
		/// </summary>
		private byte[]			writeBuffer;

		private int				writeCount;
		
		/// <summary>
		/// True when the last byte kept was CR, so a NUL at the start of the next chunk is still
		/// dropped.
		/// </summary>
		private bool			lastCR;
		private Briderix.Emulation.Telnet	m_telnet;		// needed to get events fired
		#endregion
		/********************************************
		 * Constructors
		 ********************************************/
		#region Constructors
		internal TelnetStream( Briderix.Emulation.Telnet telnet )
		{
			Initialize( telnet );
		}
		#endregion

		/********************************************
		 * Methods
		 ********************************************/
		#region Methods
		#region Initialize
		private void Initialize( Briderix.Emulation.Telnet telnet )
		{
			readBuffer		= new byte[ 1024 ];
			writeBuffer		= new byte[ 1024 ];

			myOptions		= new Briderix.Emulation.OptionCollection();
			serverOptions	= new Briderix.Emulation.OptionCollection();

			// This side offers to suppress go-ahead and to send window size and terminal type; the
			// last two carry the payloads sent in subnegotiation. The peer is asked to suppress
			// go-ahead and to echo.
			myOptions.Add( new Briderix.Emulation.Option ( Briderix.Emulation.OptionCode.SuppressGoAheads ) );
			myOptions.Add( new Briderix.Emulation.Option ( Briderix.Emulation.OptionCode.WindowSize, s_window_size ) );
			myOptions.Add( new Briderix.Emulation.Option ( Briderix.Emulation.OptionCode.TerminalType, s_terminal_type ) );

			serverOptions.Add( new Briderix.Emulation.Option ( Briderix.Emulation.OptionCode.SuppressGoAheads ) );
			serverOptions.Add( new Briderix.Emulation.Option ( Briderix.Emulation.OptionCode.Echo ) );

			m_telnet = telnet;
		}
		#endregion

		#region Close
		public override void Close()
		{
			base.Close ();
		}
		#endregion
		#endregion
		/********************************************
		 * Properties
		 ********************************************/
		#region Properties
		public Briderix.Emulation.OptionCollection ClientOptions
		{
			get { return myOptions; }
		}

		public Briderix.Emulation.OptionCollection ServerOptions
		{
			get { return serverOptions; }
		}
		#endregion
		/********************************************
		 * Methods
		 ********************************************/
		#region Methods
		#region Read
		public override int Read( byte[] buffer, int offset, int count )
		{
			int returnValue;
			int index = -1;

			if( !sentOption )
			{
				sentOption = true;
				NegotiateOptions();
			}

			// Keeps reading until at least one data byte is decoded. Otherwise a chunk holding
			// only option traffic would end Read with 0, which callers take as a closed
			// connection.
			while( writeCount == 0 )
			{
				// A command sequence that has not ended by the time the 1024-byte buffer is full
				// can never be completed.
				if( readCount >= readBuffer.Length )
				{
					throw new ProtocolViolationException( "Telnet command sequence exceeds the receive buffer" );
				}

				int bytesRead = base.Read( readBuffer, readCount, readBuffer.Length - readCount );
				readCount += bytesRead;
				// A zero-byte read means the connection closed.
				if( bytesRead == 0 )
				{
					return 0;
				}

				int lastKept = -1;

				// CR NUL becomes CR while the server is not sending binary. For example, 'a' CR
				// NUL 'b' is compacted in place to 'a' CR 'b', and readCount drops from 4 to 3.
				if( !ServerOptions.TransmitBinary )
				{
					for( int i = 0; i < readCount; i++ )
					{
						if( lastCR && readBuffer[ i ] == 0 )
						{
							lastCR = false;
							continue;
						}

						if( ++lastKept != i )
						{
							readBuffer[ lastKept ] = readBuffer[ i ];
						}
						lastCR = readBuffer[ i ] == 0x0d;
					}
					readCount = lastKept + 1;
				}

				// index is the position of a pending IAC. Up to 0xf0 the following byte is data,
				// and 0xf1 to 0xf9 is a two-byte command. WILL, WONT, DO and DONT (0xfb to 0xfe)
				// end one byte later, and a subnegotiation (0xfa) runs until a 0xf0 byte.
				for( int i = 0; i < readCount; i++ )
				{
					if( index != -1 )
					{
						if( i == index + 1 )
						{
							if( readBuffer[ i ] == 0xff ) // IAC
							{
								writeBuffer[ writeCount++ ] = (byte)0xff;
								index = -1;
							}
							else if( readBuffer[ i ] > 0xf0 && readBuffer[ i ] < 0xfa ) // IAC <CMD>
							{
								ProcessOption( readBuffer, index + 1, 1 );
								index = -1;
							}
							else if( readBuffer[ i ] <= 0xf0 ) // IAC <CHAR>
							{
								writeBuffer[ writeCount++ ] = readBuffer[ i ];
								index = -1;
							}
						}
						else if( i == index + 2 && 
									readBuffer[ i - 1 ] > 0xfa && // IAC <CMD>
									readBuffer[ i - 1 ] < 0xff ) // IAC <OPT>
						{
							ProcessOption( readBuffer, index + 1, 2 );
							index = -1;
						}
						else if( readBuffer[ i ] == 0xf0 ) // subnegotiation end
						{
							// For IAC SB opt x IAC SE at positions 0 to 5, index is 0 and i is 5,
							// so ProcessOption gets index 1 and count 6 and extracts the one-byte
							// payload x.
							ProcessOption( readBuffer, index + 1, i - index + 1 );
							index = -1;

							// If the Telnet object has no socket once the handlers have run, 0 is
							// returned as end of stream.
							if( m_telnet.Socket == null )
							{
								return 0;
							}
						}
					}
					else if( readBuffer[ i ] == 0xff ) // IAC
					{
						index = i;
					}
					else
					{
						writeBuffer[ writeCount++ ] = readBuffer[ i ];
					}
				}
				// An unfinished sequence is moved to the buffer start so that the next base.Read
				// appends its remaining bytes; a later call of Read finds its IAC again at
				// position 0. With nothing pending, the whole buffer is free.
				if( index != -1 )
				{
					if( index != 0 )
					{
						readCount -= index;
						Array.Copy( readBuffer, index, readBuffer, 0, readCount );
						index = 0;
					}
				}
				else
				{
					readCount = 0;
				}
			}

			// Returns at most count bytes: 10 decoded bytes with count 4 return 4 and leave 6 at
			// the start of writeBuffer, so the next Read returns them without reading the socket.
			if( writeCount <= count )
			{
				Array.Copy( writeBuffer, 0, buffer, offset, writeCount );
				returnValue = writeCount;
				writeCount = 0;
			}
			else
			{
				Array.Copy( writeBuffer, 0, buffer, offset, count );
				writeCount -= count;
				Array.Copy( writeBuffer, count, writeBuffer, 0, writeCount );
				returnValue = count;
			}
			return returnValue;
		}
		#endregion

		#region Reset
		/// <summary>
		/// Drops decoded data and the receive buffer, restores each option's requested state, and
		/// re-arms the initial negotiation for the next Read.
		/// </summary>
		public void Reset()
		{
			writeCount  = 0;
			readBuffer = new byte[ 1024 ];
			
			sentOption = false;

			foreach( Briderix.Emulation.Option o in this.ClientOptions )
			{
				o.Reset();
			}

			foreach( Briderix.Emulation.Option o in this.ServerOptions )
			{
				o.Reset();
			}
		}
		#endregion

		#region NegotiateOptions
		/// <summary>
		/// Only options still at RequestOn or RequestOff are sent, and they become Waiting until
		/// ProcessOption sees the reply. Options in any other state, such as Allow, send nothing
		/// and wait for the peer.
		/// </summary>
		public void NegotiateOptions()
		{
			foreach( Briderix.Emulation.Option o in ClientOptions )
			{
				// but don't allow empty options
				if( o.Code != Briderix.Emulation.OptionCode.None )
				{
					if( o.State == Briderix.Emulation.OptionState.RequestOn )
					{
						o.currentState = Briderix.Emulation.OptionState.Waiting;
						SendCommand( Briderix.Emulation.Command.Will, o.Code );
					}

					else if( o.State == Briderix.Emulation.OptionState.RequestOff )
					{
						o.currentState = Briderix.Emulation.OptionState.Waiting;
						SendCommand( Briderix.Emulation.Command.Wont, o.Code );
					}
				}
			}

			foreach( Briderix.Emulation.Option o in ServerOptions )
			{
				// but don't allow empty options
				if( o.Code != Briderix.Emulation.OptionCode.None )
				{
					if( o.State == Briderix.Emulation.OptionState.RequestOn )
					{
						o.currentState = Briderix.Emulation.OptionState.Waiting;
						SendCommand( Briderix.Emulation.Command.Do, o.Code );
					}
					else if( o.State == Briderix.Emulation.OptionState.RequestOff )
					{
						o.currentState = Briderix.Emulation.OptionState.Waiting;
						SendCommand( Briderix.Emulation.Command.Dont, o.Code );
					}
				}
			}
		}
		#endregion

		#region ProcessOption
		/// <summary>
		/// Called with index at the command byte after IAC and count covering the command and its
		/// arguments. DO and DONT look up this side's options, WILL and WONT the peer's, and a
		/// subnegotiation looks up this side's options with the payload taken up to the next 0xff.
		/// </summary>
		private void ProcessOption( byte[] readBuffer, int index, int count )
		{
			Briderix.Emulation.Option			o = null;
			Briderix.Emulation.Command	command;
			Briderix.Emulation.OptionCode		optionCode;
			byte[]				suboption = null;
			command = (Briderix.Emulation.Command)readBuffer[ index ];

			switch( command )
			{
				/* Local */
				case Briderix.Emulation.Command.Do: // remote telling us to do something
					optionCode = (Briderix.Emulation.OptionCode)readBuffer[ index + 1 ];

					o = myOptions.Find( optionCode );
					break;

					/* Remote */
				case Briderix.Emulation.Command.Will: // remote telling us they will do something
					optionCode = (Briderix.Emulation.OptionCode)readBuffer[ index + 1 ];

					o = serverOptions.Find( optionCode );
					break;

				case Briderix.Emulation.Command.Dont: // remote telling us not to do something
					optionCode = (Briderix.Emulation.OptionCode)readBuffer[ index + 1 ];

					o = myOptions.Find( optionCode );
					break;

					/* Remote */
				case Briderix.Emulation.Command.Wont: // remote tells us they won't do something
					optionCode = (Briderix.Emulation.OptionCode)readBuffer[ index + 1 ];
					o = serverOptions.Find( optionCode );
					break;

				case Briderix.Emulation.Command.SubnegotiationBegin: // secondary suboption(s)
					optionCode = (Briderix.Emulation.OptionCode)readBuffer[index + 1];
					o = myOptions.Find( optionCode );
					int end;
					// The payload scan stops at the first 0xff or at index + count - 1. With SB at
					// index 1 followed by opt, x and 0xff, end stops at 4 and the payload is one
					// byte.
					int limit = Math.Min( index + count - 1, readBuffer.Length );
					for( end = index + 2; end < limit && readBuffer[end] != 0xff; end++ );
					if( end < index + 2 )
					{
						end = index + 2;
					}
					suboption = new byte[end - index - 2];
					Array.Copy( readBuffer, index + 2, suboption, 0, end - index - 2 );
					break;

				default:
					optionCode = Briderix.Emulation.OptionCode.None;
					break;
			}

			// Handlers get the command first. Any handler that replies through SendCommand sets
			// sentData, which suppresses the default reply below. Commands other than the five
			// above get OptionCode None and no reply.
			sentData = false;
			m_telnet.RaiseCommandReceived( new Briderix.Emulation.CommandEventArgs( command, optionCode, suboption ) );

			if( sentData || optionCode == Briderix.Emulation.OptionCode.None )
			{
				return;
			}

			// Unknown or disabled options are refused: DO gets WONT and WILL gets DONT. A DONT,
			// WONT or subnegotiation for them gets no answer.
			if( o == null || o.State == Briderix.Emulation.OptionState.Off )
			{
				if( command == Briderix.Emulation.Command.Do )
				{
					SendCommand( Briderix.Emulation.Command.Wont, optionCode );
				}
				else if( command == Briderix.Emulation.Command.Will )
				{
					SendCommand( Briderix.Emulation.Command.Dont, optionCode );
				}
			}
			else
			{
				if( command == Briderix.Emulation.Command.Dont || command == Briderix.Emulation.Command.Wont )
				{
					// A DONT or WONT is confirmed with WONT or DONT only if the option was On or
					// had been requested on. The change event fires if it was On or had been
					// requested off, and the option ends Off in every case.
					if( o.State == Briderix.Emulation.OptionState.On || 
						o.OriginalState == Briderix.Emulation.OptionState.RequestOn )
					{
						if( command == Briderix.Emulation.Command.Dont )
						{
							SendCommand( Briderix.Emulation.Command.Wont, optionCode );
						}
						else if( command == Briderix.Emulation.Command.Wont )
						{
							SendCommand( Briderix.Emulation.Command.Dont, optionCode );
						}
					}

					if( o.State == Briderix.Emulation.OptionState.On ||
						o.OriginalState == Briderix.Emulation.OptionState.RequestOff )
					{
						o.currentState = Briderix.Emulation.OptionState.Off;

						if( command == Briderix.Emulation.Command.Dont )
						{
							m_telnet.RaiseClientOptionChanged( new Briderix.Emulation.OptionEventArgs( o ) );
						}
						else if( command == Briderix.Emulation.Command.Wont )
						{
							m_telnet.RaiseServerOptionChanged( new Briderix.Emulation.OptionEventArgs( o ) );
						}
					}

					o.currentState = Briderix.Emulation.OptionState.Off;
				}
				else
				{
					// A reply to this side's own request turns the option On; for the window size
					// option the stored size is sent in a subnegotiation right away.
					if( o.State == Briderix.Emulation.OptionState.Waiting )
					{
						o.currentState = Briderix.Emulation.OptionState.On;
						if( command == Briderix.Emulation.Command.Do )
						{
							m_telnet.RaiseClientOptionChanged( new Briderix.Emulation.OptionEventArgs( o ) );
						}
						else
						{
							m_telnet.RaiseServerOptionChanged( new Briderix.Emulation.OptionEventArgs( o ) );
						}
						if( o.Code == Briderix.Emulation.OptionCode.WindowSize &&
							o.SubOption != null )
						{
							SendCommand( o.Code, o.SubOption );
						}
					}
					else if( o.State == Briderix.Emulation.OptionState.Allow )
					{
						// An option marked Allow is accepted when the peer proposes it: it goes On
						// and the matching WILL or DO is sent back.
						o.currentState = Briderix.Emulation.OptionState.On;
						if( command == Briderix.Emulation.Command.Do )
						{
							SendCommand( Briderix.Emulation.Command.Will, optionCode );
						}
						else if( command == Briderix.Emulation.Command.Will )
						{
							SendCommand( Briderix.Emulation.Command.Do, optionCode );
						}
						if( command == Briderix.Emulation.Command.Do )
						{
							m_telnet.RaiseClientOptionChanged( new Briderix.Emulation.OptionEventArgs( o ) );
						}
						else
						{
							m_telnet.RaiseServerOptionChanged( new Briderix.Emulation.OptionEventArgs( o ) );
						}
					}
					else if( o.State == Briderix.Emulation.OptionState.On && command == Briderix.Emulation.Command.SubnegotiationBegin )
					{
						// A subnegotiation for an option already On is answered with this side's
						// stored payload, such as the terminal type.
						if( o.SubOption != null )
						{
							SendCommand( o.Code, o.SubOption );
						}
					}
					else if( o.State != Briderix.Emulation.OptionState.On ||
						( command != Briderix.Emulation.Command.Do && command != Briderix.Emulation.Command.Will ) )
					{
						// Any other combination is rejected, except a repeated DO or WILL for an
						// option already On, which is ignored.
						string s = "";

						s +=
							"Unexpected Option (" + o.Code.ToString() + ") " +
							"and Command (" + command.ToString() + ") received";

						throw new ProtocolViolationException( s );
					}
				}
			}
		}
		#endregion

		#region SendCommand
		/// <summary>
		/// Builds IAC SB option payload IAC SE, so a 4-byte payload such as the window size yields
		/// 9 bytes; the payload is copied unchanged.
		/// </summary>
		public byte[] SendCommand( Briderix.Emulation.OptionCode optionCode, byte[] suboption )
		{
			sentData = true;
			byte[] buffer = new byte[ suboption.Length + 5 ];

			buffer[ 0 ] = 0xff;
			buffer[ 1 ] = 0xfa;
			buffer[ 2 ] = ( byte )optionCode;

			Array.Copy( suboption, 0, buffer, 3, suboption.Length );

			buffer[ suboption.Length + 3 ] = 0xff;
			buffer[ suboption.Length + 4 ] = 0xf0;

			base.Write( buffer, 0, buffer.Length );

			return buffer;
		}

		public byte[] SendCommand( Briderix.Emulation.Command command, Briderix.Emulation.OptionCode optionCode )
		{
			sentData = true;
			byte[] buffer = new byte[ 3 ];

			buffer[ 0 ] = 0xff;
			buffer[ 1 ] = ( byte )command;
			buffer[ 2 ] = ( byte )optionCode;

			base.Write( buffer, 0, 3 );
			return buffer;
		}

		/// <summary>
		/// Sends a bare two-byte command. Unlike the other overloads it does not set sentData, so
		/// it does not suppress ProcessOption's default reply.
		/// </summary>
		public byte[] SendCommand( Briderix.Emulation.Command command )
		{
			byte[] buffer = new byte[ 2 ];

			buffer[ 0 ] = 0xff;
			buffer[ 1 ] = ( byte )command;

			base.Write( buffer, 0, 2 );
			return buffer;
		}
		#endregion

		#region Write
		/// <summary>
		/// For example, 'a' CR 'b' is sent as 'a' CR NUL 'b', and CR LF is sent unchanged. A CR at
		/// the end of one call gets its NUL at once, because the next call's first byte is not
		/// looked at. The caller's buffer is not modified.
		/// </summary>
		public override void Write( byte[] buffer, int offset, int count )
		{
			bool lcr = false;
			MemoryStream ms = new MemoryStream();

			// double every IAC byte; a CR not followed by LF is sent as CR NUL
			for( int i = offset; i < offset + count; i++ )
			{
				if( lcr )
				{
					if( buffer[ i ] != '\n' )
					{
						ms.WriteByte( CRNULL[ 1 ] );
					}
					lcr = false;
				}
				ms.WriteByte( buffer[ i ] );
				if( buffer[ i ] == IAC[ 0 ] )
				{
					ms.WriteByte( buffer[ i ] );
				}
				else if( !ClientOptions.TransmitBinary && buffer[ i ] == CR[ 0 ] )
				{
					lcr = true;
				}
			}

			if( lcr )
			{
				ms.WriteByte( CRNULL[ 1 ] );
			}

			base.Write( ms.GetBuffer(), 0, ( int )ms.Position );
		}
		#endregion
		#endregion
	}
}
