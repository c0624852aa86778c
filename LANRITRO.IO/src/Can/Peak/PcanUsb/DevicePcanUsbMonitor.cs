/*
 * Samples one adapter's driver counters for bits and messages (total, received and transmitted)
 * every Interval ms and publishes their per-second rates. Each counter keeps its last value and
 * time in its own pair of fields, which the next sample uses to work out the rate. While reading,
 * the status is WorkInProgress, and Running after publishing.
 */
using CanApi2;
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.Base;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class DevicePcanUsbMonitor : BaseObjectImplementation
    {
        public class States : LANRITRO.IO.Can.Peak.PcanUsb.States
        {
            /// <summary>
            /// A single flag bit, 16777216. ToString names it and leaves every other value to the
            /// base States.
            /// </summary>
            public static int WorkInProgress = 1 << 24;

            public static string ToString(int i)
            {
                return i == WorkInProgress ? nameof(WorkInProgress) : LANRITRO.IO.Can.Peak.PcanUsb.States.ToString(i);
            }
        }

        private static readonly Type thisType = typeof(DevicePcanUsbMonitor);

        public string ConnectionType => "PCAN-USB";

        /// <summary>
        /// The adapter's model where its name tells one of the models below, else its name as the
        /// driver lists it.
        /// </summary>
        public string DeviceType
        {
            get
            {
                var name = Helper.GetHardwareName(DeviceHandle);
                // The FD name is tried first because it also contains "PCAN-USB MiniPro" and would
                // otherwise match the shorter model.
                return new[] { DeviceType_PEAK_USBMiniPro_FD, DeviceType_PEAK_USBMiniPro }.FirstOrDefault(name.Contains) ?? name;
            }
        }

        private readonly string DeviceType_PEAK_USBMiniPro = "PCAN-USB MiniPro";
        private readonly string DeviceType_PEAK_USBMiniPro_FD = "PCAN-USB MiniPro FD";

        private byte deviceHandle = 0;
        public byte DeviceHandle
        {
            get { return deviceHandle; }
            set { deviceHandle = value; }
        }

        /// <summary>
        /// Set 1.1 s in the past, so with the default 1000 ms Interval the first ProcessTimeout
        /// publishes at once.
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
            DeviceHandle = deviceHandle;
        }

        /// <summary>
        /// Every Interval the adapter's counters are read and their rates, per second, published
        /// as a dictionary in an ObjectEventArgs, with the adapter's handle and type.
        /// </summary>
        protected override void ProcessTimeout()
        {
            var now = DateTime.UtcNow;
            if ((now - DateTimeLastCheck).TotalMilliseconds < Interval)
                return;
            DateTimeLastCheck = now;
            OnStatusChanged(States.ToString(States.WorkInProgress));
            // A counter the driver cannot read gives null and is left out of the dictionary. The
            // first successful reading of a counter keeps its key but has a null rate.
            var data = new[]
            {
                GetData(DeviceHandle, CanApiAPI.HWP_BITCOUNT, "BitsPerSecond", ref bitCountHardware, ref bitCountHardwareDateTime),
                GetData(DeviceHandle, CanApiAPI.HWP_BITCOUNT_RECEIVED, "BitsReceivedPerSecond", ref bitCountReceivedHardware, ref bitCountReceivedHardwareDateTime),
                GetData(DeviceHandle, CanApiAPI.HWP_BITCOUNT_TRANSMITTED, "BitsTransmittedPerSecond", ref bitCountTransmittedHardware, ref bitCountTransmittedHardwareDateTime),
                GetData(DeviceHandle, CanApiAPI.HWP_MESSAGECOUNT, "MessagesPerSecond", ref messageCountHardware, ref messageCountHardwareDateTime),
                GetData(DeviceHandle, CanApiAPI.HWP_MESSAGECOUNT_RECEIVED, "MessagesReceivedPerSecond", ref messageReceivedCountHardware, ref messageReceivedCountHardwareDateTime),
                GetData(DeviceHandle, CanApiAPI.HWP_MESSAGECOUNT_TRANSMITTED, "MessagesTransmittedPerSecond", ref messageTransmittedCountHardware, ref messageTransmittedCountHardwareDateTime),
            }.Where(p => p != null).ToDictionary(p => p.Value.Key, p => p.Value.Value);
            // Added after the counters, so these two keys are always present, even when no counter
            // could be read.
            data[nameof(DeviceHandle)] = DeviceHandle;
            data[nameof(DeviceType)] = DeviceType;
            PublishDataInEvent(this, new ObjectEventArgs(data));
            OnStatusChanged(Running);
        }

        protected override string StatusToString()
        {
            return $"{status.Message}: {ConnectionType} {DeviceType} hardware {DeviceHandle}, {nameof(Interval)} {Interval} ms";
        }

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

        private KeyValuePair<string, object>? GetData(byte handle, ushort parameter, string key, ref int lastCount, ref DateTime lastDateTime)
        {
            var count = GetData(handle, parameter);
            if (count == null)
                return null;
            var now = DateTime.UtcNow;
            // The first reading has no earlier one to give a rate.
            double? rate = lastDateTime == default(DateTime) ? null : (count.Value - lastCount) / (now - lastDateTime).TotalSeconds;
            lastCount = count.Value;
            lastDateTime = now;
            return new KeyValuePair<string, object>(key, rate);
        }

        private int? GetData(byte handle, ushort parameter)
        {
            // Returns null whenever the driver reports anything but OK, which removes that counter
            // from the published data.
            return CanApiAPI.ParametersGetValue(handle, parameter, out uint value) == TPCANStatus.PCAN_ERROR_OK ? (int)value : (int?)null;
        }
    }
}
