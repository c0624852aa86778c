/*
 * Sends data to a controller unchanged and passes what it receives on to subscribers. Values given
 * to SetData go out as raw bytes or ASCII text, and incoming data is counted, then republished.
 * The three concrete classes bind this to a PCAN adapter, a serial port or a network endpoint.
 * Each hands its configuration to SetConfiguration and then copies its own connection settings
 * from it.
 */
namespace LANRITRO.Devices.Plvc.Base
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;

    using LANRITRO.Configuration;
    using LANRITRO.Devices.Plvc.Configuration;
    using LANRITRO.IO;
    using LANRITRO.IO.Protocols;

    /// <summary>
    /// The controller's terminal: text and bytes go out as they are, and what the controller
    /// writes goes to the subscribers (the terminal screen).
    /// </summary>
    public abstract class PlvcBaseProtocol : PlvcBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PlvcBaseProtocol() : base()
        {
            Type = Key.ProtocolType.BaseProtocol;
            Protocol = new ProtocolBase();
        }

        /// <summary>
        /// Each value goes out as it is: bytes, or text in ASCII.
        /// </summary>
        protected override void SetData(Dictionary<string, object> dict)
        {
            // Keys are ignored. Each value becomes its own Send, in the dictionary's enumeration
            // order.
            foreach (object value in dict.Values)
            {
                // Byte arrays go out untouched and null values are skipped. Anything else is
                // converted with ToString and ASCII-encoded, where each non-ASCII character
                // becomes '?' (0x3F), so "é" is sent as one 0x3F byte.
                if (value is byte[] bytes)
                    Send(bytes);
                else if (value != null)
                    Send(Encoding.ASCII.GetBytes(value.ToString()));
            }
        }

        protected override void ProcessDataIn(object sender, EventArgs e)
        {
            // Data that is not EventArgsDataInOut, or that carries null Data, is neither counted
            // nor published.
            if ((e as EventArgsDataInOut)?.Data == null)
                return;
            // The receive counter is raised before subscribers see the data.
            OnMessageCounterRxChanged();
            Publish(this, e);
        }
    }

    /// <summary>
    /// Common CanPeak(Stream) between Plvc and non-Plvc devices.
    /// </summary>
    public class PlvcBaseProtocolCanPeak : PlvcBaseProtocol, IDevicePlvcCanPeak
    {
        /// <summary>
        /// The properties below reflect the adapter and baud rate of the configuration.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlvcBaseProtocolCanPeak(ConfigurationPlvcCanPeak configuration)
        {
            SetConfiguration(configuration);
            // The settings are copied once at construction, so later edits to the configuration
            // object do not reach these properties.
            deviceHandle = configuration.DeviceHandle;
            baudRate = configuration.BaudRate;
        }

        private readonly byte deviceHandle;
        private readonly int baudRate;

        /// <summary>
        /// The body is empty and does not call the base method, so the inherited stop steps are
        /// skipped for this adapter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessStopTerminal()
        {

        }

        public byte DeviceHandle { [MethodImpl(MethodImplOptions.NoInlining)] get { return deviceHandle; } }
        public int BaudRate { [MethodImpl(MethodImplOptions.NoInlining)] get { return baudRate; } }
    }

    public class PlvcBaseProtocolSerial : PlvcBaseProtocol, IDevicePlvcSerial
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlvcBaseProtocolSerial(ConfigurationPlvcSerial configuration)
        {
            SetConfiguration(configuration);
            portName = configuration.PortName;
            baudRate = configuration.BaudRate;
        }

        private readonly string portName;
        private readonly int baudRate;

        public string PortName { [MethodImpl(MethodImplOptions.NoInlining)] get { return portName; } }
        public int BaudRate { [MethodImpl(MethodImplOptions.NoInlining)] get { return baudRate; } }
    }

    public class PlvcBaseProtocolNetwork : PlvcBaseProtocol, IDevicePlvcNetwork
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlvcBaseProtocolNetwork(ConfigurationPlvcNetwork configuration)
        {
            SetConfiguration(configuration);
            ipAddress = configuration.IpAddress;
            port = configuration.Port;
        }

        private readonly string ipAddress;
        /// <summary>
        /// A ushort limits the port to 0 through 65535.
        /// </summary>
        private readonly ushort port;

        public string IpAddress { [MethodImpl(MethodImplOptions.NoInlining)] get { return ipAddress; } }

        public ushort Port { [MethodImpl(MethodImplOptions.NoInlining)] get { return port; } }
    }
}
