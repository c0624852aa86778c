/*
 * Compare returns 0 for every pair, so all parameters rank equal whatever their name.
 */
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
	public class DeviceParameterNameComparer : IComparer<DeviceParameter>
	{
		public int Compare(DeviceParameter x, DeviceParameter y)
		{
			return 0;
		}
	}
}
