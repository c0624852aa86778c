/*
 * Carries one telnet command received by TelnetStream.ProcessOption to the
 * Telnet.RaiseCommandReceived handlers: the command byte, the option code it names and, for a
 * subnegotiation, its payload bytes. The values are fixed at construction and only read
 * afterwards.
 */
using System;

namespace Briderix.Emulation
{
	public class CommandEventArgs : System.EventArgs
	{
		/*********************************************
		 * Variables
		 *********************************************/
		private Command	command;
		private OptionCode	optionCode;
		private byte[]		suboption;

		/*********************************************
		 * Constructors
		 *********************************************/
		#region Constructors
		internal CommandEventArgs( Command command, OptionCode optionCode, byte[] suboption )
		{
			this.command = command;
			this.optionCode = optionCode;
			this.suboption = suboption;
		}
		#endregion

		/*********************************************
		 * Properties
		 *********************************************/
		#region Properties
		public Command Command
		{
			get { return command; }
		}

		public OptionCode OptionCode
		{
			get { return optionCode; }
		}

		public byte[] SubOption
		{
			get { return suboption; }
		}
		#endregion

		/*********************************************
		 * Methods
		 *********************************************/
		#region Methods
		public override string ToString()
		{
			// Produces text such as "Command: Do --- Option: Echo"; with a suboption of {0, 80} it
			// appends " --- SubOption: 0 80 ", each byte in decimal followed by a space.
			string s = "Command: " + Command.ToString() + " --- Option: " + OptionCode.ToString();

			if( SubOption != null )
			{
				s += " --- SubOption: ";
				foreach( byte b in SubOption )
				{
						s += b.ToString() + " ";
				}
			}
			return s;
		}
		#endregion
	}
}
