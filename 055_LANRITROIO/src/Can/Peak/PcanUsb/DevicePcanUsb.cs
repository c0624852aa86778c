using System;
using System.Collections.Generic;
using CanApi2;
using System.Diagnostics;
using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class DevicePcanUsb : IoDeviceOutputInputBase
    {
        public IConfigurationPcanUsb Configuration { get; set; }

        /// <summary>
        /// Both handles stay 0 until the device assigns them.
        /// </summary>
        public byte ClientHandle { get; private set; } = 0;
        public byte NetHandle { get; private set; } = 0;

        public string ConnectionType => "PCAN-USB";

        private readonly Stopwatch stopwatchReopen = new Stopwatch();

        public DevicePcanUsb(IConfigurationPcanUsb configuration)
        {
        }

        protected override void Open()
        {
        }


        protected override void Close()
        {
        }

        protected override void ProcessDataOut(object sender, EventArgs e)
        {
        }

        protected override void OnDataIn()
        {
        }

        private void OnDataIn_MSGTYPE_RTR(TCANRcvMsg msg)
        {
        }

        private void OnDataIn_MSGTYPE_ERRFRAME(TCANRcvMsg msg)
        {
        }

        private void OnDataIn_MSGTYPE_STATUS(TCANRcvMsg msg)
        {
        }

        private void OnDataIn_MSGTYPE_STANDARD(TCANRcvMsg msg, ref long dataCounterRx, ref long dataCounterRxMessages)
        {
        }

        private void OnDataIn_MSGTYPE_EXTENDED(TCANRcvMsg msg, ref long dataCounterRx, ref long dataCounterRxMessages)
        {
        }

        protected override void ProcessTimeout()
        {
        }

        protected override string StatusToString()
        {
            return null;
        }

        /// <summary>
        /// Firmware versions the hardware check accepts. The list is shared by all instances.
        /// </summary>
        static readonly List<string> expectedFirmwares = new List<string> { "2.8" };

        /// <summary>
        /// These timestamps are backdated so elapsed-time checks already see 1 s (0.2 s for
        /// data-in) passing on the very first pass.
        /// </summary>
        private DateTime dateTimeLastHardwareCheck = DateTime.UtcNow.AddSeconds(-1.0);
        private DateTime dateTimeLastProcessTimeout = DateTime.UtcNow.AddSeconds(-1.0);

        private DateTime dateTimeLastDataIn = DateTime.UtcNow.AddSeconds(-0.2);

        private void ProcessDataCounterRx()
        {
        }

        /// <summary>
        /// Filled by ref from SendMessage with the time of the last transmission.
        /// </summary>
        TCANTimestamp sendTime;

        private void ProcessDataCounterTx()
        {
        }

        /// <summary>
        /// Each direction keeps a window start time plus two counters, one for data and one for
        /// whole messages, so a rate can be derived per window.
        /// </summary>
        private DateTime dataCounterRxDateTime = DateTime.UtcNow;
        private long dataCounterRx = 0;
        private long dataCounterRxMessages = 0;

        private DateTime dataCounterTxDateTime = DateTime.UtcNow;
        private long dataCounterTx = 0;
        private long dataCounterTxMessages = 0;

        protected void ProcessStatus()
        {
        }

        private bool RegisterClient(string clientName)
        {
            return true;
        }

        private bool SetDeviceName()
        {
            return true;
        }

        private bool CheckHardware(byte deviceHandle)
        {
            return true;
        }

        private bool SendMessage(Message message, ref TCANTimestamp sendTime)
        {
            return true;
        }

        protected override void ProcessUpdateConfiguration(IConfiguration configuration, EventHandler eventHandler)
        {
        }
    }
}
