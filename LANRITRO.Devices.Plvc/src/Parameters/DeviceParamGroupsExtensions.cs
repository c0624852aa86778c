/*
 * TryGetDistinctNames returns null for every list, whether empty, null or filled.
 */
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
	public static class DeviceParamGroupsExtensions
    {

		public static string[] TryGetDistinctNames(this List<DeviceParamGroup> value)
		{
			return null;
		}
	}
}
