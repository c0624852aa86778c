using LANRITRO.Devices.Plvc.Configuration;

namespace LANRITRO.Devices.Plvc.AJ71.RequestPeriodic;

/// <summary>
/// Reaches the controller on the CAN bus of a PEAK adapter by device handle and baud rate, and
/// shares its base class with the serial and network variants.
/// </summary>
public class PlvcAj71RequestPeriodicCanPeak
	: PlvcAj71RequestPeriodicBase, IDevicePlvcCanPeak
{
	public byte DeviceHandle { get; }
	public int BaudRate { get; }


	public PlvcAj71RequestPeriodicCanPeak(ConfigurationPlvcCanPeak configuration)
		: base(configuration)
	{
		DeviceHandle = configuration.DeviceHandle;
		BaudRate = configuration.BaudRate;
	}
}
