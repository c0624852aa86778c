// Stand-in for the driver of the IO-Link hardware (a device; see README "Stand-ins"): it offers
// one IO-Link device, the one the test IODD describes (vendor 1503, device 4711).
using System.Collections.Generic;
using LANRITRO.IOLink.Tool.Hardware.Interface;

namespace IOLinkDevice
{
    public class DeviceManager : IDeviceManager
    {
        private readonly List<IDevice> devices = new() { new Device(1503, 4711) };

        public IEnumerable<IDevice> GetDevices() => devices;
    }
}
