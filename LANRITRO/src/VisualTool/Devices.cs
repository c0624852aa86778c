namespace LANRITRO.VisualTool
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LANRITRO.Base;
	using LANRITRO.Devices.Plvc.Monitor;
	using LANRITRO.IO;
	using LANRITRO.UI;
	using LANRITRO.UI.Interfaces;

	/// <summary>
	/// The devices the program looks for: the PLVCs on a PCAN-USB adapter (a scan per owner, the
	/// controllers found told as status messages) and the connections a USB device emulates.
	/// </summary>
	public class Devices : IEventPublisherNewStatusMessage
	{
		public static Devices Default { get; } = new Devices();

		private readonly Dictionary<string, PlvcMonitorPcanUsb> scans = new Dictionary<string, PlvcMonitorPcanUsb>();

		public EmulatedConnections EmulatedConnections { get; } = new EmulatedConnections();

		public event EventHandler NewStatusMessage;

		/// <summary>
		/// Scans the adapter and baud rate the command gives (DeviceHandle, BaudRate; else the first
		/// adapter at its default rate) for PLVCs on behalf of the owner.
		/// </summary>
		public void ScanForDevicesPlvcCan_Execute(string owner, Dictionary<string, object> command = null)
		{
			var parameters = command?.Get(LANRITRO.Base.Key.Value) as Dictionary<string, object>;
			var monitor = new PlvcMonitorPcanUsb();
			monitor.DataInEvent += (sender, e) => PublishFound(((ObjectEventArgs)e).Object as List<Tuple<byte, byte>>);
			lock (scans)
				scans[owner] = monitor;
			monitor.Scan(parameters?.Get("DeviceHandle") as byte?, parameters?.Get("BaudRate") as int?);
		}

		/// <summary>
		/// The owner's scan stops; what it would have found is not told.
		/// </summary>
		public void ScanForDevicesPlvcCan_Cancel(string owner)
		{
			PlvcMonitorPcanUsb monitor;
			lock (scans)
				if (scans.Remove(owner, out monitor) == false)
					return;
			monitor.Stop();
		}

		private void PublishFound(List<Tuple<byte, byte>> found)
		{
			string text = found == null || found.Count == 0 ? "No PLVC found on the PCAN-USB adapter"
				: "PLVC found: " + string.Join(", ", found.Select(p => $"adapter {p.Item1} index {p.Item2}"));
			NewStatusMessage?.Invoke(this, new EventArgsStatus(Constants.MDC_STATUSMESSAGE_INFO, GetType().ToString(), text));
		}
	}

	/// <summary>
	/// The serial ports a USB device emulates: when the device comes or goes, the IO manager looks
	/// for the serial ports again.
	/// </summary>
	public class EmulatedConnections
	{
		public bool IsUsbConnected { get; private set; }

		public void SetUsbStatus(bool isConnected)
		{
			IsUsbConnected = isConnected;
			IoManager.Default.ScanForIoEndpointsSerial_Execute();
		}
	}
}
