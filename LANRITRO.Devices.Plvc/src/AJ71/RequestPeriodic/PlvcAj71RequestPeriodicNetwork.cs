/*
 * Network variant of the request-periodic AJ71 device: the base takes the shared configuration,
 * and this class adds a fixed address and port.
 */
using LANRITRO.Devices.Plvc.Configuration;

namespace LANRITRO.Devices.Plvc.AJ71.RequestPeriodic;

public class PlvcAj71RequestPeriodicNetwork
	: PlvcAj71RequestPeriodicBase, IDevicePlvcNetwork
{
	public string IpAddress { get; }
	public ushort Port { get; }


	public PlvcAj71RequestPeriodicNetwork(ConfigurationPlvcNetwork configuration)
		: base(configuration)
	{
		// Read once here; the get-only properties never change afterward.
		IpAddress = configuration.IpAddress;
		Port = configuration.Port;
	}
}
