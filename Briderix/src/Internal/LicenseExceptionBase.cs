namespace Briderix.Internal
{
	using Briderix.Emulation;
	using Encryption;

	internal abstract class LicenseExceptionBase : BriderixLicenseException
	{
		/// <summary>
		/// Prefixes the message with the product name and version followed by ": ".
		/// </summary>
		internal LicenseExceptionBase(string message) : base(string.Concat(new string[]
		{
			LicenseHelper.GetProductVersionName(),
			": ",
			message
		}))
		{
		}
	}
}
