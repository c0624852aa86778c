/*
 * Compares converter pairs by returning zero, so every pair counts as equal.
 */
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
    public class DeviceConverterComparer : IComparer<DeviceConverter>
    {
        public int Compare(DeviceConverter x, DeviceConverter y)
        {
            return 0;
        }
    }
}
