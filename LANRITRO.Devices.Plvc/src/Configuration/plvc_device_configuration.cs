/*
 * Holds per-link settings for a device: a PCAN USB adapter, a network endpoint or a serial port.
 * Each class keeps one inner configuration object behind a plain property and exposes flattened
 * read-only views of it, which give 0 or null while that object is unset. The ToString overrides
 * turn the inner object into a short summary and fall back to defaults when it is missing or
 * throws ObjectDisposedException.
 */
using System;
using LANRITRO.Configuration;
using LANRITRO.Base;
using LANRITRO.IO;
using LANRITRO.IO.Can.Peak;
using LANRITRO.IO.Network;
using LANRITRO.IO.Serial;
using LANRITRO.IO.Can.Peak.PcanUsb;

namespace LANRITRO.Devices.Plvc.Configuration
{
    public class ConfigurationPlvcCanPeak : ConfigurationPlvcCan
    {
        private ConfigurationPcanUsb configurationPcanUsb;
        public ConfigurationPcanUsb ConfigurationPcanUsb
        {
            get { return configurationPcanUsb; }
            set { configurationPcanUsb = value; }
        }

        /// <summary>
        /// The adapter and baud rate of the CAN link.
        /// </summary>
        public byte DeviceHandle => ConfigurationPcanUsb?.DeviceHandle ?? 0;

        /// <summary>
        /// Gives 0 when no adapter configuration is assigned, so 0 here means unset rather than a
        /// real rate.
        /// </summary>
        public int BaudRate => ConfigurationPcanUsb?.BaudRate ?? 0;

        public override string ToString()
        {
            var ip = ConfigurationPcanUsb;
            string usb = "";
            if (ip != null)
            {
                try
                {
                    // The adapter handle is read inside the try so that an ObjectDisposedException
                    // leaves the channel part empty instead of failing the whole summary.
                    usb = ip.AdapterHandle;
                }
                catch (ObjectDisposedException)
                { }
            }

            return "channel:" + usb
                + ", fd=" + FdEnabled.ToString()
                + ", f-sta:" + FilterStandard
                + ", f-ext:" + FilterExtended;
        }
    }

    public class ConfigurationPlvcNetwork : ConfigurationPlvcCan
    {
        private ConfigurationNetwork configurationNetwork;

        public ConfigurationNetwork ConfigurationNetwork
        {
            get { return configurationNetwork; }
            set { configurationNetwork = value; }
        }

        /// <summary>
        /// The address and port of the network link.
        /// </summary>
        public string IpAddress => ConfigurationNetwork?.IPAddress;

        /// <summary>
        /// Gives 0 when no network configuration is assigned.
        /// </summary>
        public ushort Port => ConfigurationNetwork?.Port ?? 0;
    }

    public class ConfigurationPlvcSerial : ConfigurationPlvc
    {
        private ConfigurationSerial configurationSerial;

        public ConfigurationSerial ConfigurationSerial
        {
            get { return configurationSerial; }
            set { configurationSerial = value; }
        }

        /// <summary>
        /// The port and baud rate of the serial link.
        /// </summary>
        public string PortName => ConfigurationSerial?.PortName;

        public int BaudRate => ConfigurationSerial?.BaudRate ?? 0;

        public override string ToString()
        {
            var ip = ConfigurationSerial;
            string device = "";
            // -1 marks an unknown rate, so a missing or disposed port prints as "device:@-1",
            // while the BaudRate property reports 0 in the same case.
            int baudrate = -1;
            if (ip != null)
            {
                try
                {
                    device = ip.PortName;
                    // If PortName was read before the exception, device keeps that name while
                    // baudrate stays -1.
                    baudrate = ip.BaudRate;
                }
                catch (ObjectDisposedException)
                { }
            }

            return "device:" + device + "@" + baudrate;
        }
    }
}
