using System;
using System.Collections.Generic;
using LANRITRO.Base;

namespace LANRITRO.Devices.Plvc.Monitor
{
    /// <summary>
    /// Base of the monitors that look for PLVC controllers on a link: a scan request and the
    /// status of the end point it opens are handled on the worker; the controllers found go to
    /// the subscribers of DataInEvent.
    /// </summary>
    public abstract class PlvcMonitorBase : BaseObjectImplementation
    {
        protected PlvcMonitorBase()
        {
            Type = "plvcmonitor";
            Start();
        }

        /// <summary>
        /// Queues a scan with the given settings.
        /// </summary>
        protected void RequestScan(Dictionary<string, object> dict)
        {
            PutMessage((sender, e) => ProcessScanRequested(dict), null);
        }

        /// <summary>
        /// Queues the news of the end point the scan opened.
        /// </summary>
        protected void RequestConnectionDeviceStatusChanged(Dictionary<string, object> dict)
        {
            PutMessage((sender, e) => ProcessConnectionDeviceStatusChanged(dict), null);
        }

        protected abstract void ProcessScanRequested(Dictionary<string, object> dict);

        protected abstract void ProcessConnectionDeviceStatusChanged(Dictionary<string, object> dict);
    }
}
