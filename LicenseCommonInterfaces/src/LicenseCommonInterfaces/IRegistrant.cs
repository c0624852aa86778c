/*
 * Holds a registrant's company, mail and owner strings, each readable and writable.
 */
namespace LicenseCommonInterfaces
{
	public interface IRegistrant  {

		string Company { get; set; }

		string Mail { get; set; }

		string Owner { get; set; }
	}
}
