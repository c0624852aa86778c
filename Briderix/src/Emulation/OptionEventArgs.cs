using System;

namespace Briderix.Emulation
{
	/// <summary>
	/// Passes the Option whose negotiated state just changed to the client or server option-changed
	/// handlers; it holds the same instance that TelnetStream keeps, so handlers see the live
	/// state.
	/// </summary>
	public class OptionEventArgs : System.EventArgs
	{
		/*********************************************
		 * Variables
		 *********************************************/
		private Option	 option;

		/*********************************************
		 * Constructors
		 *********************************************/
		#region Constructors
		internal OptionEventArgs( Option option )
		{
			this.option = option;
		}
		#endregion

		/*********************************************
		 * Properties
		 *********************************************/
		#region Properties
		public Option Option
		{
			get { return option; }
		}
		#endregion
	}
}
