using System.Linq;
using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class DeviceManagerPcanUsb : DeviceManagerBase
    {
        /// <summary>
        /// Returns the key of an existing device opened for the same setup, or null when there is
        /// none.
        /// </summary>
        public override string Get(IConfiguration configuration)
        {
            // Configurations of any other kind never match and yield null.
            if (configuration is IConfigurationPcanUsb config)
            {
                // A device matches only when the client name and the hardware (device) handle
                // are both equal. The ?. makes a device with no Configuration fail the match
                // instead of throwing.
                IIoDeviceOutputInput device;
                lock (ListDevicesLocker)
                    device = ListDevices.FirstOrDefault(p => p is DevicePcanUsb p2
                        && p2.Configuration?.ClientName == config.ClientName
                        && p2.Configuration?.DeviceHandle == config.DeviceHandle);
                return device != null
                    ? device.Id
                    : null;
            }            
            return null;
        }

        protected override IIoDeviceOutputInput CreateDevice(IConfiguration configuration)
        {
            return configuration is IConfigurationPcanUsb config ? new DevicePcanUsb(config) : null;
        }
    }
}
