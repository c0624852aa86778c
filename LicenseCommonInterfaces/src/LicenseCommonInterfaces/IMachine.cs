/*
 * Describes a machine by name, OS version and CLR version, all settable strings.
 */
namespace LicenseCommonInterfaces
{
	public interface IMachine  {

		string Name { get; set; }

		string OSVersion { get; set; }

		string CLRVersion { get; set; }
	}
}
