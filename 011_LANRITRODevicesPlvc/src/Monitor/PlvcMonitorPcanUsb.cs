using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Scan(byte? devicehandle, int? baudrate)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessScanRequested(Dictionary<string, object> dict)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessConnectionDeviceStatusChanged(Dictionary<string, object> dict)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueueData(Dictionary<string, object> dict)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessTimeout()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ProcessTimeout_scan()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DevicePcanUsb_DataIn(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the list of controllers found on one adapter from a map keyed by CAN identifier.
        /// The ID range and the uninitialized ID and index are passed in, not read from the
        /// properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Device> Get(byte deviceHandle, Dictionary<uint, uint> dict, bool isEnabledCheckForUnInitializedPlvc, uint canIdPlvcResponseMin, uint canIdPlvcResponseMax, uint canIdPlvcResponseUnInitialized, byte deviceIndexUnInitialized)
        {
            // This always returns null, so callers must handle a null list.
            return null;
        }
    }
#pragma warning restore S1133 // Deprecated code should be removed
}
