/*
 * Serial variant of the request-periodic AJ71 device, exposing port name and baud rate.
 */
using LANRITRO.Devices.Plvc.Configuration;

namespace LANRITRO.Devices.Plvc.AJ71.RequestPeriodic;

public partial class PlvcAj71RequestPeriodicSerial
	: PlvcAj71RequestPeriodicBase, IDevicePlvcSerial
{
	public string PortName { get; }
	public int BaudRate { get; }
}
