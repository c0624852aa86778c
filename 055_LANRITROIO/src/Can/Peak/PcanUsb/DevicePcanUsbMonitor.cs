using CanApi2;
using System;
using System.Collections.Generic;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class DevicePcanUsbMonitor : BaseObjectImplementation
    {
        public class States : LANRITRO.IO.Can.Peak.PcanUsb.States
        {
            /// <summary>
            /// A single flag bit, 1 &lt;&lt; 24 = 16777216. It can be ORed with the inherited state
            /// values.
            /// </summary>
            public static int WorkInProgress = 1 << 24;

            public static string ToString(int i)
            {
                return null;
            }
        }

        private static readonly Type thisType = typeof(DevicePcanUsbMonitor);

        public string ConnectionType => "PCAN-USB";

        public string DeviceType => null;

        /// <summary>
        /// Device-type names used to tell adapter models apart.
        /// </summary>
        private readonly string DeviceType_PEAK_USBMiniPro = null;
        private readonly string DeviceType_PEAK_USBMiniPro_FD = null;

        private byte deviceHandle = 0;
        public byte DeviceHandle
        {
            get { return deviceHandle; }
            set { deviceHandle = value; }
        }

        /// <summary>
        /// Backdated by 1.1 s so the first check is not held back after construction.
        /// </summary>
        private DateTime dateTimeLastCheck = DateTime.UtcNow.AddSeconds(-1.1);

        public DateTime DateTimeLastCheck
        {
            get { return dateTimeLastCheck; }
            set { dateTimeLastCheck = value; }
        }

        private uint interval = 1000;

        public uint Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        public DevicePcanUsbMonitor(byte deviceHandle)
        {
        }

        protected override void ProcessTimeout()
        {
        }

        protected override string StatusToString()
        {
            return null;
        }

        /// <summary>
        /// Each hardware counter is paired with the time it was last read. The change in count over
        /// the change in time gives a rate.
        /// </summary>
        private int bitCountHardware;
        private DateTime bitCountHardwareDateTime;
        private int bitCountReceivedHardware;
        private DateTime bitCountReceivedHardwareDateTime;
        private int bitCountTransmittedHardware;
        private DateTime bitCountTransmittedHardwareDateTime;
        private int messageCountHardware;
        private DateTime messageCountHardwareDateTime;
        private int messageReceivedCountHardware;
        private DateTime messageReceivedCountHardwareDateTime;
        private int messageTransmittedCountHardware;
        private DateTime messageTransmittedCountHardwareDateTime;

        /// <summary>
        /// Reads one hardware parameter and updates lastCount and lastDateTime through ref. The
        /// caller's fields therefore carry the previous sample into the next call.
        /// </summary>
        private KeyValuePair<string, object>? GetData(byte handle, ushort parameter, string key, ref int lastCount, ref DateTime lastDateTime)
        {
            return null;
        }

        /// <summary>
        /// Returns null when no value is available for the parameter.
        /// </summary>
        private int? GetData(byte handle, ushort parameter)
        {
            return null;
        }
    }
}
