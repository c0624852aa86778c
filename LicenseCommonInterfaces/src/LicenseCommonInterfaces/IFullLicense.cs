/*
 * Exposes read-only license contents: license info, authentication entries, file name and
 * extension, raw bytes, newer-version text.
 */
namespace LicenseCommonInterfaces
{
	public interface IFullLicense  {

		ILicenseInfo LicenseInfo { get; }

		IAuthenticationInfoList AuthenticationInfoList { get; }

		string FileExtension { get; }

		string FileName { get; }

		byte[] LicenseBytes { get; }

		string NewerVersion { get; }
	}
}
