/*
 * Event arguments carrying the exception reported through a component's Error event.
 */
using System;

namespace Briderix.Emulation
{
	public class ErrorEventArgs: EventArgs
	{
		Exception exception;

		public ErrorEventArgs(Exception exception)
		{
			this.exception=exception;
		}

		public Exception GetException()
		{
			return this.exception;
		}

	}
}
