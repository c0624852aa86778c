/*
 * Serial member of the device managers. It finds the device already configured for a port name, or
 * creates a DeviceSerial for a serial configuration, and returns null for configurations of any
 * other kind so that IoManager moves on to the next manager.
 */
using LANRITRO.IO.Interfaces;

// ReSharper disable once CheckNamespace
namespace LANRITRO.IO.Serial
{
    public class DeviceManagerSerial : DeviceManagerBase
    {
        public override string Get(IConfiguration configuration)
        {
            var config = configuration as IConfigurationSerial;      // может не реализовывать IConfigurationSerial
            if (config == null)                                      // например при UnitTest
                return null;

            // Only the port name identifies a device, so COM3 at 9600 baud and COM3 at 115200 baud
            // resolve to the same device.
            return SearchId(p => p is IIoDeviceOutputInput &&
                                 p.Configuration is IConfigurationSerial &&
                                 ((IConfigurationSerial)p.Configuration).PortName == config.PortName);
        }

        protected override IIoDeviceOutputInput CreateDevice(IConfiguration configuration)
        {
            var config = configuration as IConfigurationSerial;
            return config == null ? null : new DeviceSerial(config);
        }
    }
}
