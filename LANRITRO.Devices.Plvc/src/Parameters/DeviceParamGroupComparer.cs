/*
 * Compare returns 0 for every pair, so all groups rank as equal.
 */
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
	public class DeviceParamGroupComparer : IComparer<DeviceParamGroup>
    {
		public int Compare(DeviceParamGroup x, DeviceParamGroup y)
		{
			return 0;
		}
	}
}
