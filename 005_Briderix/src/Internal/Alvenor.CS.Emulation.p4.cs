namespace Briderix.Internal
{
	using Briderix.Emulation;
	using Encryption;

	internal abstract class LicenseExceptionBase : BriderixLicenseException
	{
		/// <summary>
		/// Prefixes the message with the value of LicenseProduct.nh() followed by ": ".
		/// </summary>
		internal LicenseExceptionBase(string message) : base(string.Concat(new string[]
		{
			LicenseProduct.nh(),
			": ",
			message
		}))
		{
		}
	}
}
