using System;
using System.IO;
using System.Reflection;
using Briderix.Internal;

namespace Encryption
{
	/// <summary>
	/// The developer's product license of an assembly: the key in the license file beside it (the
	/// assembly's file name with the extension .lic), checked as a ProductLicense. A missing file
	/// throws MissingLicenseException; one that cannot be read throws DeveloperLicenseException.
	/// </summary>
	internal class LicenseProduct : ProductLicense
	{
		internal LicenseProduct(Assembly assembly)
		{
			string filePath = Path.ChangeExtension(LicenseHelper.GetAssemblyPath(assembly), ".lic");
			if (!File.Exists(filePath))
			{
				throw new MissingLicenseException(filePath);
			}
			try
			{
				this.LicenseKeyValue = File.ReadAllText(filePath).Trim();
			}
			catch (Exception exception)
			{
				throw new DeveloperLicenseException(filePath, exception);
			}
			this.ParseLicenseKey(this.LicenseKeyValue);
		}
	}
}
