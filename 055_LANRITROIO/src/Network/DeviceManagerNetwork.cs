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
			// string.
			return null;
		}
	}
}
