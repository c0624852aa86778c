/*
 * Describes a tool by name, version and executable name, all settable strings.
 */
namespace LicenseCommonInterfaces
{
	public interface ITool  {

		string Name { get; set; }

		string Version { get; set; }

		string ExeName { get; set; }
	}
}
