/*
 * Groups tool, registrant, machine and requesting-user details with a settable hardware ID string.
 */
namespace LicenseCommonInterfaces
{
	public interface ILicenseInfo  {

		ITool Tool { get; set; }

		IRegistrant Registrant { get; set; }

		string HardwareID { get; set; }

		IMachine Machine { get; set; }

		IUser Request { get; set; }
	}
}
