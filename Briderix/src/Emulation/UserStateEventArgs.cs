/*
 * Event arguments carrying a message and an arbitrary caller object; the constructor is internal,
 * so only this assembly creates them.
 */
using System;

namespace Briderix.Emulation
{
	public class UserStateEventArgs : EventArgs
	{
		string message;
		object userState;

		internal UserStateEventArgs(string message, object userState)
		{
			this.message=message;
			this.userState=userState;
		}

		public string Message
		{
			get
			{
				return this.message;
			}
		}

		public object UserState
		{
			get
			{
				return this.userState;
			}
		}

	}
}
