using System;
using System.Collections.Generic;
using System.Linq;
using CanApi2;
using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class DevicePcanUsbMonitorManager : BaseObjectImplementation, IConnectionDeviceStatusChangedEventPublisher
    {
        /// <summary>
        /// Backdated by 100 s so the first scan is due right away.
        /// </summary>
        private System.DateTime dateTimeLastCheck = System.DateTime.UtcNow.AddSeconds(-100.0);

    private uint interval = 1000;
    public uint Interval
    {
        get { return interval; }
        set { interval = value; }
    }

    /// <summary>
    /// Stays null until Open creates the monitor list.
    /// </summary>
    private List<DevicePcanUsbMonitor> listDevicePcanUsbMonitor = null;

    protected override void Open()
        {
            listDevicePcanUsbMonitor = new List<DevicePcanUsbMonitor>();
        }

        protected override void Close()
    {
        listDevicePcanUsbMonitor?.ForEach(p => p.Stop());
        listDevicePcanUsbMonitor = null;
    }

    /// <summary>
    /// Every Interval: one started monitor for each adapter the driver lists, whose data goes on
    /// to the subscribers of DataInEvent; the monitors of adapters gone are stopped.
    /// </summary>
    protected override void ProcessTimeout()
    {
        var now = System.DateTime.UtcNow;
        if ((now - dateTimeLastCheck).TotalMilliseconds < Interval)
            return;
        dateTimeLastCheck = now;
        var handles = Helper.GetHardwareHandles() ?? new List<byte>();
        foreach (var monitor in listDevicePcanUsbMonitor.Where(p => !handles.Contains(p.DeviceHandle)).ToList())
        {
            monitor.Stop();
            listDevicePcanUsbMonitor.Remove(monitor);
        }
        foreach (var handle in handles.Where(h => listDevicePcanUsbMonitor.All(p => p.DeviceHandle != h)))
        {
            var monitor = new DevicePcanUsbMonitor(handle);
            monitor.DataInEvent += (sender, e) => PublishDataInEvent(sender, e);
            listDevicePcanUsbMonitor.Add(monitor);
        }
        listDevicePcanUsbMonitor.ForEach(p => p.Start());
        var hardwareInfos = Helper.GetHardwareInfos();
        foreach (var info in hardwareInfos)
        {
            info.ChannelCondition = Helper.GetNetHandlesForHardwareHandle(info.Handle).Count > 0 ? TPCANChannelCondition.PCAN_CHANNEL_OCCUPIED : TPCANChannelCondition.PCAN_CHANNEL_AVAILABLE;
            info.Start = listDevicePcanUsbMonitor.Any(p => p.DeviceHandle == info.Handle && p.IsRunning);
        }
        var told = string.Join(";", hardwareInfos.Select(p => $"{p.Handle} {p.Name} {p.FirmwareVersion} {p.ChannelCondition} {p.Start}"));
        if (told == hardwareInfosTold)
            return;
        hardwareInfosTold = told;
        HardwareInfos = hardwareInfos;
        ConnectionDeviceStatusChanged?.Invoke(this, EventArgs.Empty);
    }

    private string hardwareInfosTold;

    /// <summary>
    /// The adapters as the last interval found them; when they change (plugged in or out, a net
    /// started or ended), the subscribers of ConnectionDeviceStatusChanged are told.
    /// </summary>
    public List<HardwareInfo> HardwareInfos { get; private set; }

    public event EventHandler ConnectionDeviceStatusChanged;

    /// <summary>
    /// The adapters are looked at again at the next interval tick and told, changed or not.
    /// </summary>
    public void RequestScan()
    {
        hardwareInfosTold = null;
        dateTimeLastCheck = default(System.DateTime);
    }    
}
}
