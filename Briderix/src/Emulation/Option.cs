/*
 * Holds one telnet option's negotiation state for one side of the connection: its code, an
 * optional subnegotiation payload, the live state that TelnetStream changes while negotiating, and
 * the requested state used to restore it. Callers request a state through State. TelnetStream's
 * NegotiateOptions turns RequestOn or RequestOff into Waiting and sends the request, and
 * ProcessOption moves the option to On or Off from the peer's reply. Reset puts the requested
 * state back so that negotiation can run again.
 */
using System;

namespace Briderix.Emulation
{
	//https://www.iana.org/assignments/telnet-options/telnet-options.xhtml#telnet-options-2
	public class Option
	{
		/*********************************************
		 * Variables
		 *********************************************/
		#region Variables
		private OptionCode		optionCode;
		/// <summary>
		/// TelnetStream writes this field directly during negotiation, which bypasses the checks in
		/// the State setter.
		/// </summary>
		internal OptionState	currentState;
		/// <summary>
		/// Last state requested through State; Reset restores currentState from it.
		/// </summary>
		private OptionState		originalOptionState;
		private byte[]			suboption;
		#endregion
		/*********************************************
		 * Constructors
		 *********************************************/
		#region Constructors
		public Option()
		{
			this.optionCode  = OptionCode.None;
			this.originalOptionState = this.currentState = OptionState.Off;
		}

		public Option( OptionCode code )
		{
			this.optionCode = code;
			this.State    = OptionState.RequestOn;
		}

		public Option( OptionCode code, OptionState state )
		{
			this.optionCode = code;
			this.State    = currentState = state;
		}

		public Option( OptionCode code, byte[] suboption )
		{
			this.optionCode	= code;
			this.suboption	= suboption;
			this.State		= OptionState.RequestOn;
		}

		public Option( OptionCode code, byte[] suboption, OptionState state )
		{
			this.optionCode = code;
			this.suboption  = suboption;
			this.State		= state;
		}

		/// <summary>
		/// Parses a command without its leading IAC: buffer[offset] is the command and
		/// buffer[offset + 1] is the option. For a subnegotiation the remaining count - 2 bytes
		/// become SubOption, so count 5 gives 3 payload bytes. Any other command leaves Code unset.
		/// </summary>
		public Option( byte[] buffer, int offset, int count )
		{
			Command command = (Briderix.Emulation.Command)buffer[ offset ];
			switch( command )
			{
				// 3-byte commands
				case Briderix.Emulation.Command.Will:
				case Briderix.Emulation.Command.Wont:
				case Briderix.Emulation.Command.Do:
				case Briderix.Emulation.Command.Dont:
					optionCode = (OptionCode)buffer[ offset + 1 ];
					break;

					// Multi-byte commands
				case Briderix.Emulation.Command.SubnegotiationBegin:
					optionCode = (OptionCode)buffer[ offset + 1 ];
					suboption = new byte[ count - 2 ];
					Array.Copy( buffer, offset + 2, suboption, 0, count - 2 );
					break;

				default:
					break;
			}
		}
		#endregion
		/*********************************************
		 * Methods
		 *********************************************/
		#region Methods
		public void Reset()
		{
			// A RequestOff that is reset becomes Off, so NegotiateOptions does not send WONT or
			// DONT again; a RequestOn is restored and is negotiated again.
			if( originalOptionState == OptionState.RequestOff )
			{
				originalOptionState = OptionState.Off;
			}
			currentState = originalOptionState;
		}
		#endregion
		/*********************************************
		 * Properties
		 *********************************************/
		#region Properties
		public OptionCode Code
		{
			get { return optionCode; }
			set { optionCode = value; }
		}

		[System.ComponentModel.Description( "Optional sub-options for the option." )]
		[System.ComponentModel.DefaultValue( null )]
		public byte[] SubOption
		{
			get { return suboption; }
			set { suboption = value; }
		}

		[System.ComponentModel.DefaultValue( OptionState.RequestOn )]
		[System.ComponentModel.Description( "The requested state for the option." )]
		public OptionState State
		{
			set
			{
				// A request that matches the current state is ignored, so asking for On while
				// already On, or Off while already Off, keeps the state and sends nothing new.
				if( currentState == OptionState.On &&
					( value == OptionState.RequestOn || 
					 value == OptionState.Allow ) )
				{
					return;
				}

				if( currentState == OptionState.Off && value == OptionState.RequestOff )
				{
					return;
				}

				if( value == OptionState.RequestOn || 
					value == OptionState.RequestOff ||
					value == OptionState.Allow )
				{
					originalOptionState = currentState = value;
				}
				else
				{
					throw new System.InvalidOperationException( "Option.State can only be set to OptionState.RequestOn and OptionState.RequestOff." );
				}
			}
			get
			{
				return currentState;
			}
		}

		internal OptionState OriginalState
		{
			get { return this.originalOptionState; }
		}
		#endregion
	}
}
