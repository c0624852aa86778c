/*
 * Shows one PCAN-USB channel in the tree, picked by DeviceHandle. When a
 * DevicePcanUsbMonitorManager raises a status event or is handed in through Tell, its hardware
 * entry with the same handle fills the name, firmware and baud rate, and the header is then
 * rebuilt. Connection-status events take the same path. The handle is written to the saved
 * parameters and read back in the constructor.
 */
using LANRITRO.IO.Can.Peak.PcanUsb;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable disable
namespace LANRITRO.UI.ProjectOverview.Connections;

public partial class ConnectionPcanUsb : ConnectionBase
{
  /// <summary>
  /// 255 means no channel, and GetHeader then leaves out the channel part.
  /// </summary>
  public byte DeviceHandle { get; set; } = byte.MaxValue;

  public string DeviceName { get; set; }

  public string DeviceFirmwareVersion { get; set; }

  public int? DeviceBaudRate { get; set; }

  public string DeviceStatusText { get; set; }

  public double PlvcScannerProgress { get; set; }

  public object Busload { get; private set; }

  public object BitsPerSecond { get; private set; }

  public object BitsReceivedPerSecond { get; private set; }

  public object BitsTransmittedPerSecond { get; private set; }

  public object MessagesPerSecond { get; private set; }

  public object MessagesReceivedPerSecond { get; private set; }

  public object MessagesTransmittedPerSecond { get; private set; }

  public object QueueFillRx { get; private set; }

  public object QueueFillTx { get; private set; }

  protected override string GetHeader()
  {
    string header = this.DeviceName ?? "PCAN";
    if (this.DeviceBaudRate.HasValue)
      header += $" {this.DeviceBaudRate / 1000}kbps";
    if (this.DeviceFirmwareVersion != null)
      header += $" [{this.DeviceFirmwareVersion}]";
    if (this.DeviceHandle != (byte) 255)
      header += $" (channel: 0x{this.DeviceHandle:X2})";
    return header;
  }

  public ConnectionPcanUsb()
  {
      this.InitializeComponent();
    if (base.Parameter.ContainsKey("DeviceHandle"))
    {
        byte deviceHandle;
        // A value that does not parse leaves deviceHandle at 0, not 255.
        byte.TryParse(base.Parameter["DeviceHandle"].ToString(), out deviceHandle);
        this.DeviceHandle = deviceHandle;
    }
    // Calls the base handler directly with a null sender, so this class's hardware lookup does not
    // run here.
    base.EventHandler_ConnectionDeviceStatusChanged(null, EventArgs.Empty);
  }

    public override Dictionary<string, object> GetParameter()
    {
        Dictionary<string, object> parameter = base.GetParameter();
        parameter["DeviceHandle"] = this.DeviceHandle;
        return parameter;

    }

  /// <summary>
  /// The monitor's report the item is made from, which came before the item heard the monitor.
  /// </summary>
  internal void Tell(DevicePcanUsbMonitorManager monitor) => this.EventHandler_ConnectionDeviceStatusChanged(monitor, EventArgs.Empty);

    protected override void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
  {
      base.EventHandler_ConnectionDeviceStatusChanged(sender, e);
      this.EventHandler_DeviceStatusChanged(sender, e);
  }

  /// <summary>
  /// The adapters' monitor tells the adapter's name, firmware and baud rate, which the header
  /// shows.
  /// </summary>
  protected override void EventHandler_DeviceStatusChanged(object sender, EventArgs e)
  {
    base.EventHandler_DeviceStatusChanged(sender, e);
    // Returns without change when the sender is not a monitor or no hardware entry has this
    // handle.
    if (!((sender as DevicePcanUsbMonitorManager)?.HardwareInfos?.FirstOrDefault(p => p.Handle == this.DeviceHandle) is HardwareInfo info))
      return;
    this.DeviceName = info.Name;
    this.DeviceFirmwareVersion = info.FirmwareVersion;
    int baudRate = Helper.GetBaudRateAbsolute(Helper.GetActiveBaudrateForHardwareHandle(this.DeviceHandle));
    // A baud rate of 0 or less is kept as null, so the header drops the kbps part.
    this.DeviceBaudRate = baudRate > 0 ? baudRate : (int?) null;
    // Invoke runs UpdateHeader on the item's dispatcher thread and waits for it to finish.
    this.Dispatcher.Invoke(this.UpdateHeader);
  }
}
