/*
 * Adds a device handle and a baud rate to the inherited XModem transfer, both read from the
 * configuration when it is a ConfigurationPlvcCanPeak.
 */
using System.Runtime.CompilerServices;
using LANRITRO.IO;
using LANRITRO.Devices.Plvc.Configuration;

namespace LANRITRO.Devices.Plvc.Transmit.XModem
{
	public class PlvcXModemCanPeak
		: PlvcXModemBase, IDevicePlvcCanPeak
	{
		public byte DeviceHandle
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
		public PlvcXModemCanPeak(ConfigurationPlvc configuration)
			: base(configuration)
		{
			// This runs after the base constructor; a configuration of any other type leaves the
			// handle and the baud rate at 0.
			DeviceHandle = (configuration as ConfigurationPlvcCanPeak)?.DeviceHandle ?? 0;
			BaudRate = (configuration as ConfigurationPlvcCanPeak)?.BaudRate ?? 0;
		}
	}
}
