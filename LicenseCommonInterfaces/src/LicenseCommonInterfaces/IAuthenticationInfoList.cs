using System.Collections.Generic;

namespace LicenseCommonInterfaces
{
	/// <summary>
	/// The authentication entries of a licence.
	/// </summary>
	public interface IAuthenticationInfoList : IList<IAuthenticationInfo>  {
	}
}
