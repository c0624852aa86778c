/*
 * Parses plain line output: characters are collected into chunks of up to 256 and passed to
 * DisplayEvent, and NUL is dropped. ENQ is answered with the Answer string through WriteResponse,
 * and SO, SI, C1 controls and ESC end the chunk.
 */
using System.Text;
using System.Windows.Forms;

namespace Briderix.Internal
{
	/// <summary>
	/// Parses simple line-by-line character output.
	/// </summary>
	internal class TtyTerminal : TerminalBase
	{
		public TtyTerminal( Encoding encoding, Briderix.Emulation.CursorKeys cursorKeys, Briderix.Emulation.KeyPad keyPad, string answer, Briderix.Emulation.NationalCharSet charset )
			: base( encoding, cursorKeys, keyPad, answer, charset )
		{
		}

		public override Briderix.Emulation.TerminalType TerminalType
		{
			get { return Briderix.Emulation.TerminalType.Tty; }
		}

		public override int Parse()
		{
			char[] buffer = new char[ 256 ];
			int count = 0;

			int ch = ReadCharacter();
			// Returning the character that stopped the loop lets TerminalBase.Write call Parse
			// again. In effect SO, SI and C1 controls are skipped and ESC is shown as \e, while -1
			// at end of input ends the loop.
			for( ; ch >= 0; ch = ReadCharacter() )
			{
				if( ch == 0x05 )
				{
					if( Answer != null && Answer.Length > 0 )
					{
						byte[] answer = Encoding.GetBytes( Answer );
						WriteResponse( this, new WriteResponseEventArgs( answer, 0, answer.Length ) );
					}
				}
				else if( ch == 0x0f || ch == 0x0e )
				{
					break;
				}
				else if( ch != 0x00 ) // check for C2/C1
				{
					if( ( ch >= 0x84 && ch <= 0x9f ) || ch == 0x1b )
					{
						break;
					}

					buffer[ count ] = ( char )ch;
					count++;

					// For example, 300 printable characters give one event of 256 and a final one
					// of 44, with the same array reused for both.
					if( count >= buffer.Length )
					{
						if( DisplayEvent != null )
						{
							DisplayEvent( this, new DisplayEventArgs( buffer, count ) );
						}
						count = 0;
					}
				}
			}

			if( count > 0 && DisplayEvent != null )
			{
				DisplayEvent( this, new DisplayEventArgs( buffer, count ) );
			}
			return ch;
		}

		#region SendKey
		public override bool SendKey( Keys key, bool shift, bool control, bool extended )
		{
			return false;
		}
		#endregion
	}
}
