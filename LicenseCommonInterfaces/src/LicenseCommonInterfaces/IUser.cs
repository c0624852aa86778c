/*
 * Records a domain name, user name and timestamp, serving as ILicenseInfo.Request.
 */
using System;

namespace LicenseCommonInterfaces
{
	public interface IUser  {

		string DomainName { get; set; }

		string UserName { get; set; }

		 DateTime TimeStamp { get; set; }
	}
}
