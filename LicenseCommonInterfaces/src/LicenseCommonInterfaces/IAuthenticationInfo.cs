/*
 * Declares read-write password and type strings for one authentication entry.
 */
namespace LicenseCommonInterfaces
{
	public interface IAuthenticationInfo  {

		string Password { get; set; }

		string Type { get; set; }
	}
}
