/*
 * Defines the internal license exception types: the malformed and unverified ones derive from
 * LicenseExceptionBase, which puts the product version name in front of their messages, while the
 * missing-file, developer-license and general failure types derive directly from
 * BriderixLicenseException and keep their own text as is.
 */
namespace Briderix.Internal
{
	using Briderix.Emulation;
	using System;

	internal class MalformedLicenseException : LicenseExceptionBase
	{
		internal MalformedLicenseException(string message) : base("The license is not in a proper format: " + message)
		{
		}
	}

	internal class LicenseFailure : BriderixLicenseException
	{
		internal LicenseFailure(string message) : base(message)
		{
		}
	}

	internal class UnverifiedLicenseException : LicenseExceptionBase
	{
		internal UnverifiedLicenseException(string message) : base("The license could could not be verified: " + message)
		{
		}
	}

	internal class MissingLicenseException : BriderixLicenseException
	{
		internal MissingLicenseException(string message) : base("The license file could not be found: " + message)
		{
		}
	}

	internal class DeveloperLicenseException : BriderixLicenseException
	{
		/// <summary>
		/// The file path goes into the message, and the original exception is kept as
		/// InnerException, which the message points readers to.
		/// </summary>
		internal DeveloperLicenseException(string filePath, Exception innerException) : base("The developer license file (" + filePath + ") could not be loaded. See the inner exception for more information.", innerException)
		{
		}
	}

	internal class LicenseMarker
	{
		public LicenseMarker() : base()
		{
		}
	}
}
