/*
 * Adds to the shared XModem transfer logic only an address and port, which the constructor copies
 * once from the configuration and which stay fixed afterwards.
 */
using System.Runtime.CompilerServices;
using LANRITRO.IO;
using LANRITRO.IO.Network;
using LANRITRO.Devices.Plvc.Configuration;

namespace LANRITRO.Devices.Plvc.Transmit.XModem
{
	/// <summary>
	/// XModem transfer over a network connection, reached by IP address and port.
	/// </summary>
	public class PlvcXModemNetwork
		: PlvcXModemBase, IDevicePlvcNetwork
	{
		public string IpAddress
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public ushort Port
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlvcXModemNetwork(ConfigurationPlvc configuration)
			: base(configuration)
		{
			// A configuration that is not a network one leaves the address null and the port 0
			// instead of throwing; the base constructor has already run with it.
			IpAddress = (configuration as ConfigurationPlvcNetwork)?.IpAddress;
			Port = (configuration as ConfigurationPlvcNetwork)?.Port ?? 0;
		}
	}
}
