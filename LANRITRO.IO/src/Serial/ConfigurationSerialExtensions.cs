using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO.Serial
{
    public static class ConfigurationSerialExtensions
    {
        /// <summary>
        /// Copies the port and line settings into the target, when it can take them.
        /// </summary>
        public static void CopyTo(this IConfigurationSerial source, IConfigurationSerial target)
        {
            target.PortName = source.PortName;
            if (target is ConfigurationSerial configuration)
            {
                configuration.BaudRate = source.BaudRate;
                configuration.DataBits = source.DataBits;
                configuration.Handshake = source.Handshake;
                configuration.Parity = source.Parity;
                configuration.StopBits = source.StopBits;
            }
        }
    }
}
