/*
 * Compares command pairs by returning zero, so every pair counts as equal.
 */
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
    public class DeviceCommandComparer : IComparer<DeviceCommand>
    {
        public int Compare(DeviceCommand x, DeviceCommand y)
        {
            return 0;
        }
    }
}
