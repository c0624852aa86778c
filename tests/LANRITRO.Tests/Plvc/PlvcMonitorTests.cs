using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc.Monitor;
using PlvcController;
using Xunit;
using Helper = LANRITRO.IO.Can.Peak.PcanUsb.Helper;

namespace LANRITRO.Tests.Plvc
{
    [Collection("Plvc")]
    public class PlvcMonitorTests
    {
        /// <summary>
        /// Controllers on the PCAN stand-in's bus reply to the scan on 0x7E9 plus their index,
        /// one without index on 0x7EF.
        /// </summary>
        [Fact]
        public void AScanFindsTheControllersOnTheAdapterByTheirReplyIds()
        {
            const byte adapter = CanApi2.CanApiAPI.PCAN_USBBUS1;
            const int baudRate = 250_000;
            var controllers = new List<Controller>
            {
                Controller.OnCan(adapter, Helper.GetBaudRatePeak(baudRate), 0),
                Controller.OnCan(adapter, Helper.GetBaudRatePeak(baudRate), 2),
                Controller.OnCan(adapter, Helper.GetBaudRatePeak(baudRate), null),
            };
            controllers.ForEach(c => c.Values[0] = 4);
            var monitor = new PlvcMonitorPcanUsb();
            var found = new BlockingCollection<List<Tuple<byte, byte>>>();
            // The collection hands the reported list to the test thread, which waits for it for up
            // to 10 s.
            monitor.DataInEvent += (s, e) => found.Add((List<Tuple<byte, byte>>)((ObjectEventArgs)e).Object);
            try
            {
                monitor.Scan(adapter, baudRate);

                var devices = found.Take(new CancellationTokenSource(10000).Token);
                // The expected list follows the order of the reply ids: 0x7E9 for index 0, 0x7EB
                // for index 2, then 0x7EF.
                Assert.Equal(new[] { Tuple.Create(adapter, (byte)0), Tuple.Create(adapter, (byte)2), Tuple.Create(adapter, monitor.DeviceIndexUnInitialized) }, devices);
            }
            finally
            {
                // Stopping the monitor and disposing the controllers releases the adapter for
                // later tests in the collection, also when an assert fails.
                monitor.Stop();
                controllers.ForEach(c => c.Dispose());
            }
        }
    }
}
