namespace LANRITRO.Devices.Plvc.Base
{
    using System.IO;
    using System.Runtime.CompilerServices;

    using LANRITRO.Base.Interfaces.Logging;
    using LANRITRO.Configuration;
    using LANRITRO.Devices.Exceptions.Can;
    using LANRITRO.Devices.Exceptions.Serial;
    using LANRITRO.Devices.Plvc.Configuration;

    using IO.CanPeak;
    using IO.Serial;

    public abstract class PlvcBaseProtocol : PlvcBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PlvcBaseProtocol() : base()
        {

        }
    }

    /// <summary>
    /// Common CanPeak(Stream) between Plvc and non-Plvc devices.
    /// </summary>
    public class PlvcBaseProtocolCanPeak : PlvcBaseProtocol, IDevicePlvcCanPeak
    {
        /// <summary>
        /// The configuration is accepted but not stored, so the properties below do not reflect it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlvcBaseProtocolCanPeak(ConfigurationPlvcCanPeak configuration)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessStopTerminal()
        {

        }

        /// <summary>
        /// This returns the default value 0 and ignores the configuration passed to the
        /// constructor.
        /// </summary>
        public byte DeviceHandle { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(byte); } }
        /// <summary>
        /// This always returns 0, whatever baud rate was configured.
        /// </summary>
        public int BaudRate { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(int); } }
    }

    public class PlvcBaseProtocolSerial : PlvcBaseProtocol, IDevicePlvcSerial
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlvcBaseProtocolSerial(ConfigurationPlvcSerial configuration)
        {

        }

        /// <summary>
        /// This returns null, so callers that format or open the port must handle null.
        /// </summary>
        public string PortName { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(string); } }
        /// <summary>
        /// This always returns 0, whatever baud rate was configured.
        /// </summary>
        public int BaudRate { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(int); } }
    }

    public class PlvcBaseProtocolNetwork : PlvcBaseProtocol, IDevicePlvcNetwork
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlvcBaseProtocolNetwork(ConfigurationPlvcNetwork configuration)
        {

        }

        /// <summary>
        /// This returns null instead of the configured address.
        /// </summary>
        public string IpAddress { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(string); } }

        /// <summary>
        /// This always returns 0, whatever port was configured.
        /// </summary>
        public ushort Port { [MethodImpl(MethodImplOptions.NoInlining)] get { return default(ushort); } }
    }
}
