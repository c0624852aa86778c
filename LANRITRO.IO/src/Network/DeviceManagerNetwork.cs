namespace LANRITRO.IO.Network
{
	using System.Net.NetworkInformation;

	using log4net;

	using Interfaces;

	/// <summary>
	/// The device manager network.
	/// </summary>
	public class DeviceManagerNetwork : DeviceManagerBase
	{
		/// <summary>
		/// The get.
		/// </summary>
		/// <param name="configuration">
		/// The configuration.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		public override string Get(IConfiguration configuration)
		{
			// The device is chosen from the configuration passed in and named by the returned
			// string: the one that talks to the same address and port.
			var config = configuration as IConfigurationNetwork;
			if (config == null)
				return null;
			return SearchId(p => p.Configuration is IConfigurationNetwork network
			                     && network.IPAddress == config.IPAddress
			                     && network.Port == config.Port);
		}

		protected override IIoDeviceOutputInput CreateDevice(IConfiguration configuration)
		{
			return configuration is ConfigurationNetwork config ? new DeviceNetwork(config) : null;
		}
	}
}
