using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using LANRITRO.Base;
using LANRITRO.IO;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.IO.DataProcessor;
using LANRITRO.IO.Protocols.AJ71;

// ReSharper disable StringLiteralTypo

namespace LANRITRO.Devices.Plvc.Monitor
{
#pragma warning disable S1133 // Deprecated code should be removed
    public class PlvcMonitorPcanUsb : PlvcMonitorBase
    {
        /// <summary>
        /// DeviceIndex appears twice in the debugger text. DeviceHandle is shown once.
        /// </summary>
        [DebuggerDisplay("{DateTime} DeviceHandle({DeviceHandle}) DeviceIndex({DeviceIndex}) DeviceIndex({DeviceIndex}) MessageCount({MessageCount})")]
        private class Device
        {
            /// <summary>
            /// The setter is private and nothing in this class assigns it, so it keeps its default
            /// value.
            /// </summary>
            public DateTime DateTime { get; private set; }
            public byte DeviceHandle { get; set; }
            public byte DeviceIndex { get; set; }
            public uint MessageCount { get; set; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlvcMonitorPcanUsb()
            : base()
        {
        }

        /// <summary>
        /// How long the replies to a scan request are collected.
        /// </summary>
        private static readonly int ScanTimeInMs = 1000;

        private static readonly string KeyDeviceHandle = "DeviceHandle";
        private static readonly string KeyBaudRate = "BaudRate";

        private IoManager ioManager;
        private string idIoEndPoint;
        private byte scanDeviceHandle;
        private DateTime? dateTimeScanStarted;
        private bool isScanRequestDue;
        private readonly Dictionary<uint, uint> messageCounts = new Dictionary<uint, uint>();
        private DataProcessorCanPlvc processor;

        /// <summary>
        /// This always reads true and ignores any value that is set.
        /// </summary>
        public bool IsEnabledCheckForUnInitializedPlvc { [MethodImpl(MethodImplOptions.NoInlining)] get { return true; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        /// <summary>
        /// Fixed identifier 0x7E1. The setter discards the value, so a configured ID never takes
        /// effect.
        /// </summary>
        public uint CanIdPlvc { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0x7E1; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        /// <summary>
        /// Response identifiers 0x7E9 to 0x7EE, inclusive, mark initialized controllers. That range
        /// holds six identifiers.
        /// </summary>
        public uint CanIdPlvcResponseMin { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0x7E9; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public uint CanIdPlvcResponseMax { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0x7EE; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        /// <summary>
        /// 0x7EF sits just above the response range, so a reply on it can be told apart from an
        /// initialized controller.
        /// </summary>
        public uint CanIdPlvcResponseUnInitialized { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0x7EF; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        /// <summary>
        /// 0xFE is the device index given to a controller that replied on the uninitialized
        /// identifier.
        /// </summary>
        public byte DeviceIndexUnInitialized { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0xFE; } [MethodImpl(MethodImplOptions.NoInlining)] set { } }

        /// <summary>
        /// Looks for controllers on the adapter (the first when none is given) at the baud rate
        /// (the adapter's default when none is given): a read of the base device goes out on
        /// CanIdPlvc, and the ids that reply within ScanTimeInMs tell the controllers. The list
        /// of (adapter, controller index) pairs then goes to the subscribers of DataInEvent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Scan(byte? devicehandle, int? baudrate)
        {
            RequestScan(new Dictionary<string, object> { { KeyDeviceHandle, devicehandle ?? Helper.GetHardwareHandles().FirstOrDefault() }, { KeyBaudRate, baudrate } });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessScanRequested(Dictionary<string, object> dict)
        {
            scanDeviceHandle = (byte)dict[KeyDeviceHandle];
            int? baudRate = (int?)dict[KeyBaudRate];
            lock (messageCounts)
                messageCounts.Clear();
            ioManager = ioManager ?? IoManager.Default;
            ioManager.DataInEvent -= DevicePcanUsb_DataIn;
            ioManager.DataInEvent += DevicePcanUsb_DataIn;
            var configuration = new ConfigurationPcanUsb
            {
                Id = Id + "-" + scanDeviceHandle,
                ClientName = Id,
                DeviceHandle = scanDeviceHandle,
                BaudRate = Helper.GetBaudRatePeak(baudRate),
            };
            ioManager.Get(Id, configuration, (sender, e) => RequestConnectionDeviceStatusChanged(((ObjectEventArgs)e).Object as Dictionary<string, object>));
        }

        /// <summary>
        /// The end point of the scan is there: it starts, and the request goes out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessConnectionDeviceStatusChanged(Dictionary<string, object> dict)
        {
            if (dict == null || !(dict.Get(LANRITRO.Base.Key.Result) is bool result) || !result)
            {
                log.LogConsoleWarning("Scan: no PCAN-USB end point", null);
                return;
            }
            idIoEndPoint = (string)dict.Get(LANRITRO.Base.Key.Device);
            ioManager.Start(Id, idIoEndPoint);
            isScanRequestDue = true;
        }

        /// <summary>
        /// The request goes out on CanIdPlvc once the end point runs, in the pieces the
        /// controllers take.
        /// </summary>
        private void SendScanRequest()
        {
            isScanRequestDue = false;
            dateTimeScanStarted = DateTime.Now;
            // The processor cuts the request on its own thread; it stops when the scan time is
            // over, so the request is out by then.
            processor = new DataProcessorCanPlvc(null) { CanIdPlvc = CanIdPlvc, DeviceIndexUnInitialized = DeviceIndexUnInitialized };
            processor.DataOutEvent += (sender, e) => ioManager.DataOut(this, new DataPublisherEventArgs(((DataPublisherEventArgs)e).Id, ((DataPublisherEventArgs)e).Data, ((DataPublisherEventArgs)e).MessageType) { DeviceId = idIoEndPoint });
            processor.Start();
            processor.DataOut(this, new DataPublisherEventArgs(CanIdPlvc, ProtocolAj71.GetBytesToSend(FrameRead.Get(ProtocolAj71.HeaderCounterMin, 0, 1)), (byte)1));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueueData(Dictionary<string, object> dict)
        {
            uint id = (uint)dict["Id"];
            lock (messageCounts)
                messageCounts[id] = (messageCounts.TryGetValue(id, out uint count) ? count : 0) + 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessTimeout()
        {
            ProcessTimeout_scan();
        }

        /// <summary>
        /// Once the scan time is over the controllers found are told and the end point stops.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ProcessTimeout_scan()
        {
            if (isScanRequestDue && ioManager.GetStatus(idIoEndPoint) == LANRITRO.IO.States.Running)
                SendScanRequest();
            if (dateTimeScanStarted == null || (DateTime.Now - dateTimeScanStarted.Value).TotalMilliseconds < ScanTimeInMs)
                return;
            dateTimeScanStarted = null;
            processor.Stop();
            List<Device> devices;
            lock (messageCounts)
                devices = Get(scanDeviceHandle, new Dictionary<uint, uint>(messageCounts), IsEnabledCheckForUnInitializedPlvc, CanIdPlvcResponseMin, CanIdPlvcResponseMax, CanIdPlvcResponseUnInitialized, DeviceIndexUnInitialized);
            ioManager.DataInEvent -= DevicePcanUsb_DataIn;
            ioManager.Stop(Id, idIoEndPoint);
            PublishDataInEvent(this, new ObjectEventArgs(devices.Select(d => Tuple.Create(d.DeviceHandle, d.DeviceIndex)).ToList()));
        }

        /// <summary>
        /// Replies of the scan's end point are counted by CAN id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DevicePcanUsb_DataIn(object sender, EventArgs e)
        {
            if (e is DataPublisherEventArgs args && args.DeviceId == idIoEndPoint && dateTimeScanStarted != null)
                QueueData(new Dictionary<string, object> { { "Id", args.Id } });
        }

        /// <summary>
        /// Builds the list of controllers found on one adapter from a map keyed by CAN identifier.
        /// The ID range and the uninitialized ID and index are passed in, not read from the
        /// properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Device> Get(byte deviceHandle, Dictionary<uint, uint> dict, bool isEnabledCheckForUnInitializedPlvc, uint canIdPlvcResponseMin, uint canIdPlvcResponseMax, uint canIdPlvcResponseUnInitialized, byte deviceIndexUnInitialized)
        {
            // A reply on an id of the range is the controller of that index (0x7E9 is index 0); a
            // reply on the uninitialised id, if looked for, is a controller without index.
            var devices = dict.Where(p => p.Key >= canIdPlvcResponseMin && p.Key <= canIdPlvcResponseMax).OrderBy(p => p.Key)
                .Select(p => new Device { DeviceHandle = deviceHandle, DeviceIndex = (byte)(p.Key - canIdPlvcResponseMin), MessageCount = p.Value })
                .ToList();
            if (isEnabledCheckForUnInitializedPlvc && dict.TryGetValue(canIdPlvcResponseUnInitialized, out uint count))
                devices.Add(new Device { DeviceHandle = deviceHandle, DeviceIndex = deviceIndexUnInitialized, MessageCount = count });
            return devices;
        }
    }
#pragma warning restore S1133 // Deprecated code should be removed
}
