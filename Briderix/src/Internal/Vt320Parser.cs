/*
 * Adds the VT320 CSI finals '~' and '}' to the VT300 base parser, raising status-bar and
 * active-display events, and consumes 'S' and 'T' with no action; other finals, Parse and SendKey
 * go straight to the base class. The terminal type reported depends on ControlBits: seven-bit
 * gives Vt320_7, anything else Vt320_8.
 */
using System.Windows.Forms;
using Briderix.Emulation;


namespace Briderix.Internal
{
	/// <summary>
	/// VT320 support
	/// </summary>
	internal class Vt320Parser : Vt300Base
	{
		public Vt320Parser(System.Text.Encoding encoding, CursorKeys cursorKeys, KeyPad keyPad, string answer, NationalCharSet charset)
			: base(encoding, cursorKeys, keyPad, answer, charset)
		{
		}

		public override TerminalType TerminalType
		{
			get { return (ControlBits == ControlBits.SevenBit) ? TerminalType.Vt320_7 : TerminalType.Vt320_8; }
		}

		public override int Parse()
		{
			return base.Parse();
		}

		public override bool ProcessCSI(char final, int[] parameter, int parameterlen)
		{
			char c;

			switch( final ) 
			{
				case '~':
					// Only the first parameter is tested, as its digit '0' to '2'.
					c = (char)('0' + parameter[0]);
			
					// Values other than 0 to 2 keep this StatusBarOff default; for example 12
					// gives '0' + 12 = '<', which matches no case.
					SysEvent e = SysEvent.StatusBarOff;

					switch (c)
					{
						case '0':
							e = SysEvent.StatusBarOff;
							break;
						case '1':
							e = SysEvent.StatusBarOn;
							break;
						case '2':
							e = SysEvent.StatusBarOn;
							break;
					}

					if (SystemEvent != null)
						SystemEvent(this, new SystemEventArgs(e));
					return true;
				case '}':
					c = (char)('0' + parameter[0]);

					// Only 1 selects StatusActive; any other value leaves DisplayActive.
					e = SysEvent.DisplayActive;
			
					switch (c)
					{
						case '0':
							e = SysEvent.DisplayActive;
							break;

						case '1':
							e = SysEvent.StatusActive;
							break;
					}
					
					if (SystemEvent != null)
						SystemEvent(this, new SystemEventArgs(e));
					
					return true;
				// Returning true keeps the base class from handling these finals.
				case 'S':
					return true;
				case 'T':
					return true;
				default:
					return base.ProcessCSI (final, parameter, parameterlen);
			}
		}

		/// <summary>
		/// Used by the keyboard handlers to process and send a key
		/// </summary>
		public override bool SendKey(Keys key, bool shift, bool control, bool extended)
		{
			return base.SendKey (key, shift, control, extended);
		}
	}
}
