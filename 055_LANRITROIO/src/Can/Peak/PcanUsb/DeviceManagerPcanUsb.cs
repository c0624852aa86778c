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
                // A device matches only when the client handle and the hardware handle are both
                // equal. The ?. makes a device with no Configuration fail the match instead of
                // throwing.
                IIoDeviceOutputInput device = listIoDeviceOutputInput.FirstOrDefault(p => p is DevicePcanUsb p2
                    && p2.ClientHandle == config.ClientHandle
                    && p2.Configuration?.HardwareHandle == config.HardwareHandle);
                return device != null
                    ? device.Key
                    : null;
            }            
            return null;
        }
    }
}
