/*
 * Holds a non-empty license key string, rejects null or empty keys with a
 * MalformedLicenseException, and returns the key from ToString.
 */
using Briderix.Internal;

namespace Encryption
{
	internal class LicenseBase
	{
		protected string LicenseKeyValue;

		internal LicenseBase()
		{
		}

		public LicenseBase(string licenseKey)
		{
			if (string.IsNullOrEmpty(licenseKey))
			{
				throw new MalformedLicenseException("The license key can not be null or empty.");
			}
			this.LicenseKeyValue = licenseKey;
		}

		public string LicenseKey
		{
			get
			{
				return this.LicenseKeyValue;
			}
		}

		public override string ToString()
		{
			return this.LicenseKey;
		}
	}
}
