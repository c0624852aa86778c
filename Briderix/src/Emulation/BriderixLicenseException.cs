/*
 * Abstract base for the library's license exceptions; its constructors are internal, so only types
 * inside this assembly can derive from it.
 */
namespace Briderix.Emulation
{
	using Briderix.Internal;
	using System;

	public abstract class BriderixLicenseException : Exception
	{
		internal BriderixLicenseException(string message) : base(message)
		{
		}

		internal BriderixLicenseException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
