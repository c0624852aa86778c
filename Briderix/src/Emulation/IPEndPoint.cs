using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;

namespace Briderix.Emulation
{
    /// <summary>
    /// IPEndPoint
    /// </summary>
    /// <seealso cref="System.Net.IPEndPoint" />
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class IPEndPoint : System.Net.IPEndPoint
    {
        /// <summary>
        /// The range.
        /// </summary>
        public int Range;

        /// <summary>
        /// Empty means no host string was given, for example when the endpoint was built from an
        /// IPAddress directly.
        /// </summary>
        private string hostNameOrAddressValue = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class.
        /// </summary>
        public IPEndPoint()
            : base(IPAddress.Any, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class
        /// </summary>
        /// <param name="addressFamily">The address family.</param>
        public IPEndPoint(AddressFamily addressFamily)
            : base(addressFamily == AddressFamily.InterNetwork ? IPAddress.Any : IPAddress.IPv6Any, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class
        /// </summary>
        /// <param name="address">The IP address.</param>
        /// <param name="port">The port number that the remote device listens on.</param>
        public IPEndPoint(IPAddress address, int port)
            : base(address, port)

        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class
        /// </summary>
        /// <param name="address">The IP address.</param>
        /// <param name="port">The port number that the remote device listens on.</param>
        /// <param name="range">The range.</param>
        public IPEndPoint(IPAddress address, int port, int range)
            : base(address, port)
        {
            // Range is only set here and in the four-argument string constructors; every other
            // constructor leaves it at 0.
            Range = range;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class
        /// </summary>
        /// <param name="hostNameOrAddress">The host name or ip address.</param>
        /// <param name="port">The port number that the remote device listens on.</param>
        public IPEndPoint(string hostNameOrAddress, int port)
            : base(Resolve(hostNameOrAddress, AddressFamily.InterNetwork), port)
        {
            // This overload always resolves to an IPv4 address, so a name with only IPv6 records
            // makes Resolve throw.
            hostNameOrAddressValue = hostNameOrAddress;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class
        /// </summary>
        /// <param name="hostNameOrAddress">The host name or ip address.</param>
        /// <param name="addressFamily">The address family.</param>
        /// <param name="port">The port number that the remote device listens on.</param>
        public IPEndPoint(string hostNameOrAddress, AddressFamily addressFamily, int port)
            : base(Resolve(hostNameOrAddress, addressFamily), port)
        {
            hostNameOrAddressValue = hostNameOrAddress;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class
        /// </summary>
        /// <param name="hostNameOrAddress">The host name or ip address.</param>
        /// <param name="addressFamily">The address family.</param>
        /// <param name="port">The port number that the remote device listens on.</param>
        /// <param name="range">range</param>
        public IPEndPoint(string hostNameOrAddress, AddressFamily addressFamily, int port, int range)
            : base(Resolve(hostNameOrAddress, addressFamily), port)
        {
            hostNameOrAddressValue = hostNameOrAddress;
            Range = range;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IPEndPoint"/> class
        /// </summary>
        /// <param name="hostNameOrAddress">The host name or ip address.</param>
        /// <param name="address">The IP address.</param>
        /// <param name="port">The port number that the remote device listens on.</param>
        /// <param name="range">The range.</param>
        public IPEndPoint(string hostNameOrAddress, string address, int port, int range)
            : base(IPAddress.Parse(address), port)
        {
            // The address string is parsed as-is and never resolved, so hostNameOrAddress is kept
            // for display only and can differ from Address.
            hostNameOrAddressValue = hostNameOrAddress;
            Range = range;
        }

        /// <summary>
        /// Gets or sets the IP address or host name.
        /// </summary>
        [Description("The string value that was resolved to create this IPEndPoint.")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        public string HostNameOrAddress
        {
            get { return hostNameOrAddressValue; }
            set
            {
                hostNameOrAddressValue = value;
                // An empty string clears the name but keeps the current Address, so the endpoint
                // still points at the last resolved host. A null value is not empty, so it reaches
                // Resolve.
                if (hostNameOrAddressValue != string.Empty)
                {
                    // Resolution uses the family of the current Address, so an IPv4 endpoint never
                    // switches to IPv6 by setting a new name.
                    Address = Resolve(value, AddressFamily);
                }
            }
        }

        /// <summary>
        /// Gets or sets the port number of the endpoint.
        /// </summary>
        [Description("Gets or sets the port number of the endpoint.")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(0)]
        public new int Port
        {
            // Port is redeclared with new only to attach designer attributes; calls through a
            // System.Net.IPEndPoint reference reach the same base value.
            get
            {
                return base.Port;
            }
            set
            {
                base.Port = value;
            }
        }

        /// <summary>
        /// Resolves a host name or address to an IP address of the given address family.
        /// </summary>
        /// <param name="hostNameOrAddress">The host name or ip address.</param>
        /// <param name="addressFamily">The address family.</param>
        /// <returns>IPAdress.</returns>
        /// <exception cref="SocketException"></exception>
        private static IPAddress Resolve(string hostNameOrAddress, AddressFamily addressFamily)
        {
            IPAddress ia;
            // A literal address is returned even when its family differs from addressFamily, and
            // no DNS lookup is made.
            if (IPAddress.TryParse(hostNameOrAddress, out ia))
            {
                return ia;
            }

            var add = Dns.GetHostAddresses(hostNameOrAddress);

            // The first address of the requested family wins, in the order DNS returned them.
            foreach (IPAddress t in add)
            {
                if (t.AddressFamily == addressFamily)
                {
                    return t;
                }
            }

            // A host that resolves, but has no address of the wanted family, is reported with the
            // same error as a host that was not found.
            throw new SocketException(11001);
        }
    }
}
