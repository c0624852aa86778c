using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    /// <summary>
    /// Settings of a client on a PCAN-USB adapter: its name, the adapter (device handle) and the
    /// baud rate as the driver's code (see Helper.GetBaudRatePeak).
    /// </summary>
    public class ConfigurationPcanUsb : Configuration, IConfigurationPcanUsb
    {
        public string ClientName { get; set; }

        public byte DeviceHandle { get; set; }

        /// <summary>
        /// The device handle as text.
        /// </summary>
        public string AdapterHandle => DeviceHandle.ToString();

        public ushort BaudRate { get; set; }

        public uint MinTimeInMillisecondsBetweenMessagesSent { get; set; }

        public int IntervalInMsHardwareCheck { get; set; } = 1000;

        public int IntervalInMsLastDataInCheck { get; set; } = 1000;

        public int IntervalInMsReOpen { get; set; } = 1000;

        public bool ClearDataOutQueueOnOpen { get; set; } = true;

        public bool CheckHardwarePreWrite { get; set; }

        public bool ResetHardwareOnError { get; set; }

        public bool SendSyncMessages { get; set; }

        public bool RemoveNetOnClose { get; set; }

        public IConfigurationPcanUsbClientParameter ClientFilter { get; set; } = new ConfigurationPcanUsbClientParameter();

        public IConfigurationPcanUsbReceiveParameter ReceiveFilter { get; set; } = new ConfigurationPcanUsbReceiveParameter();

        public override string ToString()
        {
            return $"{ClientName} on {AdapterHandle} at 0x{BaudRate:X4}";
        }
    }
}
