using System;
using System.Collections.Generic;
using CanApi2;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class DevicePcanUsbMonitorManager : BaseObjectImplementation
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
        }

        protected override void Close()
    {
    }

    protected override void ProcessTimeout()
    {
    }

    public void RequestScan()
    {
    }    
}
}
