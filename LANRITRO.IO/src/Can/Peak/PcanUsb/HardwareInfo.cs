namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class HardwareInfo
    {
        public byte Handle { get; set; }

        public string Name { get; set; }

        public byte DeviceNumber { get; set; }

        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Occupied while a net runs on the adapter, else available.
        /// </summary>
        public TPCANChannelCondition ChannelCondition { get; set; }

        /// <summary>
        /// Whether the adapter's monitor runs.
        /// </summary>
        public bool Start { get; set; }

        /// <summary>
        /// Firmware version may be null and DeviceNumber 0 when the driver gave no entry for the
        /// handle.
        /// </summary>
        public override string ToString()
        {
            return $"HardwareInfo: Handle: {Handle}; Name: {Name}; DeviceNumber: {DeviceNumber}; FirmwareVersion: {FirmwareVersion}; ";
        }
    }
}
