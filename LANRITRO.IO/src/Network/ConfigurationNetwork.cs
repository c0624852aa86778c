namespace LANRITRO.IO.Network
{
    using LANRITRO.IO.Interfaces;

    /// <summary>
    /// Configuration for a network device.
    /// </summary>
    public class ConfigurationNetwork : Configuration, IConfigurationNetwork
    {
        /// <summary>
        /// TCP/IP port of remote device.
        /// </summary>
        private ushort port;

        /// <summary>
        /// IP address of remote device.
        /// </summary>
        private string ipAddress;

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        public ushort Port
        {
            // The ushort type limits the port to 0 through 65535, so no negative or larger value
            // can be stored.
            get
            {
                return port;
            }

            set
            {
                port = value;
            }
        }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        public string IPAddress
        {
            // Kept as a plain string; nothing in this class parses or checks the address format.
            get
            {
                return ipAddress;
            }

            set
            {
                ipAddress = value;
            }
        }
    }
}
