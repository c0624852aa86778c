/*
 * Adds a port name and a baud rate to the inherited XModem transfer, both read from the
 * configuration when it is a ConfigurationPlvcSerial.
 */
using System.Runtime.CompilerServices;
using LANRITRO.IO;
using LANRITRO.IO.Serial;
using LANRITRO.Devices.Plvc.Configuration;

namespace LANRITRO.Devices.Plvc.Transmit.XModem
{
	public class PlvcXModemSerial
		: PlvcXModemBase, IDevicePlvcSerial
	{
		public string PortName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public int BaudRate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlvcXModemSerial(ConfigurationPlvc configuration)
			: base(configuration)
		{
			// This runs after the base constructor; a configuration of any other type leaves the
			// port name null and the baud rate at 0.
			PortName = (configuration as ConfigurationPlvcSerial)?.PortName;
			BaudRate = (configuration as ConfigurationPlvcSerial)?.BaudRate ?? 0;
		}
	}
}
