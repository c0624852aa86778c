/*
 * Compare and the private helpers for group, channel and name each return 0. Every pair therefore
 * counts as equal, and Compare never calls the helpers.
 */
using System.Collections.Generic;
using LANRITRO.Base;

namespace LANRITRO.Devices.Plvc.Parameters
{
    public class DeviceParameterComparer : IComparer<DeviceParameter>
    {

        public int Compare(DeviceParameter x, DeviceParameter y)
        {
            return 0;
        }


        private int CompareParamGroup(DeviceParameter x, DeviceParameter y)
        {
            return 0;
        }
        private int CompareChannel(DeviceParameter x, DeviceParameter y)
        {
            return 0;
        }

        private int CompareParamName(DeviceParameter x, DeviceParameter y)
        {
            return 0;
        }
    }
}
