/*
 * Checks that a handler subscribed to IoManager's ConnectionDeviceStatusChanged after the PCAN-USB
 * monitor has already reported still learns of the adapter once a rescan is asked for. The test
 * first waits for any report from the monitor. It then subscribes a second handler that collects
 * the first USB channel's hardware info, triggers the scan and compares the adapter's name with
 * the one Helper gives for that channel.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using LANRITRO.IO;
using LANRITRO.IO.Can.Peak.PcanUsb;
using Xunit;
using Helper = LANRITRO.IO.Can.Peak.PcanUsb.Helper;

namespace LANRITRO.Tests.IO
{
    /// <summary>
    /// The PCAN-USB adapters are told to the subscribers of IoManager's ConnectionDeviceStatusChanged,
    /// also to one that came after their report (the connections tree, made after the IO manager).
    /// </summary>
    public class PcanUsbAdaptersTests : IDisposable
    {
        private readonly IoManager io = new IoManager();

        public void Dispose() => io.Stop();

        [Fact]
        public void ASubscriberAfterTheReportHearsTheAdapterWhenItAsks()
        {
            using var reported = new ManualResetEventSlim();
            // Only reports whose sender is the PCAN-USB monitor count; any other sender is
            // ignored.
            io.ConnectionDeviceStatusChanged += (s, e) => { if (s is DevicePcanUsbMonitorManager) reported.Set(); };
            Assert.True(reported.Wait(5000), "the adapters were not told");

            var told = new BlockingCollection<HardwareInfo>();
            io.ConnectionDeviceStatusChanged += (s, e) =>
            {
                if ((s as DevicePcanUsbMonitorManager)?.HardwareInfos?.FirstOrDefault(p => p.Handle == CanApi2.CanApiAPI.PCAN_USBBUS1) is HardwareInfo info)
                    told.Add(info);
            };
            io.ScanForIoEndpointsPcanUsb_Execute();

            Assert.True(told.TryTake(out HardwareInfo adapter, 5000), "the adapter was not told again");
            Assert.Equal(Helper.GetHardwareName(CanApi2.CanApiAPI.PCAN_USBBUS1), adapter.Name);
        }
    }
}
