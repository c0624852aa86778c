/*
 * Drives one PCAN-USB adapter through the CanApi2 driver. Open checks that the adapter is plugged
 * in with an expected firmware, registers a client and connects it to a net at the configured baud
 * rate; Close removes the client and, if configured, the net. ProcessTimeout drains received
 * messages through OnDataIn, updates the rx and tx counters, rechecks the hardware and reopens
 * after IntervalInMsReOpen. ProcessDataOut writes outgoing messages, paced by a minimum gap. A
 * non-zero ClientHandle is the connected state that every one of these paths tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CanApi2;
using System.Diagnostics;
using LANRITRO.IO.Interfaces;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class DevicePcanUsb : IoDeviceOutputInputBase
    {
        public IConfigurationPcanUsb Configuration { get; set; }

        /// <summary>
        /// 0 means no registered client. Close sets it back to 0, and ProcessDataOut, OnDataIn,
        /// ProcessTimeout and ProcessStatus read that as disconnected.
        /// </summary>
        public byte ClientHandle { get; private set; } = 0;
        /// <summary>
        /// 0 means no net. Close removes the net from the hardware only when RemoveNetOnClose is
        /// true, but it always clears this handle.
        /// </summary>
        public byte NetHandle { get; private set; } = 0;

        public string ConnectionType => "PCAN-USB";

        /// <summary>
        /// Times reopen attempts in ProcessTimeout. It is restarted on each attempt, so attempts
        /// are at least IntervalInMsReOpen apart.
        /// </summary>
        private readonly Stopwatch stopwatchReopen = new Stopwatch();

        public DevicePcanUsb(IConfigurationPcanUsb configuration) : base(configuration)
        {
            Configuration = configuration;
            // The driver is asked for received messages when the interval comes round, so the
            // interval is short.
            ProcessInterval = 10;
            stopwatchReopen.Start();
        }

        /// <summary>
        /// Checks the hardware, registers the client, and connects it to a net on the hardware at
        /// the configured baud rate (one that runs already, or a new one).
        /// </summary>
        protected override void Open()
        {
            if (Configuration == null)
                return;
            // The client is registered only after the hardware check passes, so a failed check
            // leaves nothing to clean up.
            if (!CheckHardware(Configuration.DeviceHandle) || !RegisterClient(Configuration.ClientName))
                return;
            // An illegal handle is turned into PCAN_ERROR_ILLNET, so one failure branch handles it
            // and ConnectToNet is never called with that handle.
            NetHandle = Helper.GetActiveConnectionOrSetNewConnectionWithHardwareHandle(Configuration.DeviceHandle, Configuration.BaudRate);
            var result = NetHandle == CanApiAPI.PCAN_OBJECT_ILLEGAL_HANDLE ? TPCANStatus.PCAN_ERROR_ILLNET : CanApiAPI.ConnectToNet(ClientHandle, NetHandle);
            if (result != TPCANStatus.PCAN_ERROR_OK)
            {
                log.Warn($"{Name}: no net on hardware {Configuration.DeviceHandle}: {Helper.GetErrorText((uint)result)}");
                // Removes the client just registered, which sets ClientHandle back to 0 so that
                // ProcessTimeout tries again later.
                Close();
                return;
            }
            // The result is ignored; an empty name only shows up in StatusToString.
            SetDeviceName();
            if (Configuration.ClearDataOutQueueOnOpen)
                ClearQueueDataOut();
        }


        protected override void Close()
        {
            if (ClientHandle != 0)
                CanApiAPI.RemoveClient(ClientHandle);
            ClientHandle = 0;
            // Comparing with true makes a null Configuration count as false instead of throwing.
            if (NetHandle != 0 && Configuration?.RemoveNetOnClose == true)
                Helper.RemoveNet(NetHandle);
            NetHandle = 0;
        }

        /// <summary>
        /// Writes a CAN message; while the client is not connected the message is dropped.
        /// </summary>
        protected override void ProcessDataOut(object sender, EventArgs e)
        {
            var args = e as DataPublisherEventArgs;
            // Data that arrives while no client is connected is dropped, not queued.
            if (args?.Data == null || ClientHandle == 0)
                return;
            if (Configuration.CheckHardwarePreWrite && !CheckHardware(Configuration.DeviceHandle))
                return;
            // Example: a minimum of 20 ms with the last send 5 ms ago gives wait 15, so this
            // thread sleeps 15 ms. A last send 30 ms ago gives a negative wait, so there is no
            // sleep.
            var wait = (int)Configuration.MinTimeInMillisecondsBetweenMessagesSent - (int)(DateTime.UtcNow - dateTimeLastSent).TotalMilliseconds;
            if (wait > 0)
                Thread.Sleep(wait);
            // The counters grow only on a successful write. They count args.Data.Length bytes, and
            // ProcessDataCounterTx passes them on at the next ProcessTimeout.
            if (SendMessage(new Message(args.Id, args.Data, args.MessageType), ref sendTime))
            {
                dataCounterTx += args.Data.Length;
                dataCounterTxMessages++;
            }
            else if (Configuration.ResetHardwareOnError)
                Helper.ResetHardware(Configuration.DeviceHandle);
        }

        /// <summary>
        /// Reads every message the driver holds for the client and hands each on by its type;
        /// the receive filter decides which types and ids are taken.
        /// </summary>
        protected override void OnDataIn()
        {
            // Loops until Read reports anything but OK, so one call takes every message the driver
            // holds. ClientHandle is tested before each read.
            for (; ClientHandle != 0 && CanApiAPI.Read(ClientHandle, out TCANRcvMsg msg) == TPCANStatus.PCAN_ERROR_OK;)
            {
                var filter = Configuration.ReceiveFilter;
                var id = msg.CANMsg.ID;
                // The range is inclusive and holds for every message type, status included.
                // Example: 0x100..0x1FF keeps id 0x1FF and skips 0x200. Skipped messages do not
                // update dateTimeLastDataIn.
                if (filter != null && filter.ReceiveMessagesToId > 0 && (id < filter.ReceiveMessagesFromId || id > filter.ReceiveMessagesToId))
                    continue;
                dateTimeLastDataIn = DateTime.UtcNow;
                // The tests run in the order status, error frame, RTR, extended, so the first type
                // a message carries decides its handler. Standard is the fallback for all other
                // messages.
                if (msg.IsMessageType(CanApiAPI.MSGTYPE_STATUS))
                {
                    // "!= false" lets the type through both when the switch is true and when there
                    // is no filter at all.
                    if (filter?.ReceiveMessageTypeStatus != false)
                        OnDataIn_MSGTYPE_STATUS(msg);
                }
                else if (msg.IsMessageType(CanApiAPI.MSGTYPE_ERRFRAME))
                {
                    if (filter?.ReceiveMessageTypeErrorFrame != false)
                        OnDataIn_MSGTYPE_ERRFRAME(msg);
                }
                else if (msg.IsMessageType(CanApiAPI.MSGTYPE_RTR))
                {
                    if (filter?.ReceiveMessageTypeRemoteTransmitRequest != false)
                        OnDataIn_MSGTYPE_RTR(msg);
                }
                else if (msg.IsMessageType(CanApiAPI.MSGTYPE_EXTENDED))
                {
                    if (filter?.ReceiveMessageTypeExtended != false)
                        OnDataIn_MSGTYPE_EXTENDED(msg, ref dataCounterRx, ref dataCounterRxMessages);
                }
                else if (filter?.ReceiveMessageTypeStandard != false)
                    OnDataIn_MSGTYPE_STANDARD(msg, ref dataCounterRx, ref dataCounterRxMessages);
            }
        }

        private void OnDataIn_MSGTYPE_RTR(TCANRcvMsg msg)
        {
            log.Debug($"{Name}: remote request {msg.ToStringExt()}");
        }

        private void OnDataIn_MSGTYPE_ERRFRAME(TCANRcvMsg msg)
        {
            log.Warn($"{Name}: error frame {msg.ToStringExt()} bit {msg.IsBitError()}, form {msg.IsFormError()}, stuff {msg.IsStuffError()}, other {msg.IsOtherError()}, counters rx {msg.GetErrorCounterRx()} tx {msg.GetErrorCounterTx()}");
        }

        private void OnDataIn_MSGTYPE_STATUS(TCANRcvMsg msg)
        {
            log.Info($"{Name}: bus status {msg.ToStringExt()}");
        }

        /// <summary>
        /// Publishes the message data, led by the two bytes of its receive time in ms.
        /// </summary>
        private void OnDataIn_MSGTYPE_STANDARD(TCANRcvMsg msg, ref long dataCounterRx, ref long dataCounterRxMessages)
        {
            // Only the low 16 bits of the millisecond part are kept, so the value wraps every
            // 65536 ms. Example: 70000 becomes 4464.
            var timestamp = (ushort)msg.Timestamp.millis;
            // The two timestamp bytes come first, in the machine's byte order, followed by Len
            // data bytes. Example: Len 3 gives a 5-byte array.
            var data = BitConverter.GetBytes(timestamp).Concat(msg.CANMsg.Data.Take(msg.CANMsg.Len)).ToArray();
            // Counts payload bytes only, not the two timestamp bytes.
            dataCounterRx += msg.CANMsg.Len;
            dataCounterRxMessages++;
            PublishDataInEvent(this, new DataPublisherEventArgs(msg.CANMsg.ID, data, timestamp) { DeviceId = Id });
        }

        private void OnDataIn_MSGTYPE_EXTENDED(TCANRcvMsg msg, ref long dataCounterRx, ref long dataCounterRxMessages)
        {
            // Extended messages are published the same way as standard ones, so the event
            // arguments do not say which id format arrived.
            OnDataIn_MSGTYPE_STANDARD(msg, ref dataCounterRx, ref dataCounterRxMessages);
        }

        /// <summary>
        /// Reads the messages, counts, checks the hardware every IntervalInMsHardwareCheck and
        /// reopens every IntervalInMsReOpen while the client is not connected.
        /// </summary>
        protected override void ProcessTimeout()
        {
            // Reading comes first, so the counters passed on below include this round's messages.
            OnDataIn();
            ProcessDataCounterRx();
            ProcessDataCounterTx();
            var now = DateTime.UtcNow;
            dateTimeLastProcessTimeout = now;
            // The hardware is checked only while connected. A failed check closes the client,
            // which hands control to the reopen branch.
            if (ClientHandle != 0 && (now - dateTimeLastHardwareCheck).TotalMilliseconds >= Configuration.IntervalInMsHardwareCheck)
            {
                dateTimeLastHardwareCheck = now;
                if (!CheckHardware(Configuration.DeviceHandle))
                    Close();
            }
            // Both branches can run in the same call: a failed hardware check above sets
            // ClientHandle to 0, and the reopen follows at once if the stopwatch has run long
            // enough.
            if (ClientHandle == 0 && stopwatchReopen.ElapsedMilliseconds >= Configuration.IntervalInMsReOpen)
            {
                stopwatchReopen.Restart();
                // Close runs first so that any handles still held are released before Open takes
                // new ones.
                Close();
                Open();
            }
            ProcessStatus();
        }

        protected override string StatusToString()
        {
            return $"{Name} {ConnectionType} {deviceName} hardware {Configuration?.DeviceHandle}, client {ClientHandle}, net {NetHandle}";
        }

        /// <summary>
        /// CheckHardware compares the reported firmware string for an exact match against this
        /// list, so any other version makes the adapter unusable.
        /// </summary>
        static readonly List<string> expectedFirmwares = new List<string> { "2.8" };

        private DateTime dateTimeLastHardwareCheck = DateTime.UtcNow.AddSeconds(-1.0);
        private DateTime dateTimeLastProcessTimeout = DateTime.UtcNow.AddSeconds(-1.0);

        private DateTime dateTimeLastDataIn = DateTime.UtcNow.AddSeconds(-0.2);

        /// <summary>
        /// Starts at construction time, so a first message sent soon afterwards is still paced by
        /// the minimum gap.
        /// </summary>
        private DateTime dateTimeLastSent = DateTime.UtcNow;

        /// <summary>
        /// Name of the hardware the client is connected to.
        /// </summary>
        private string deviceName;

        private void ProcessDataCounterRx()
        {
            ProcessDataCounter(nameof(DataCounterRx), ref dataCounterRxDateTime, ref dataCounterRx, ref dataCounterRxMessages);
        }

        /// <summary>
        /// Handed by ref to the driver's Write on every send and kept between sends.
        /// </summary>
        TCANTimestamp sendTime;

        private void ProcessDataCounterTx()
        {
            ProcessDataCounter(nameof(DataCounterTx), ref dataCounterTxDateTime, ref dataCounterTx, ref dataCounterTxMessages);
        }

        /// <summary>
        /// Receive counters: the handlers add bytes and messages, and ProcessDataCounterRx passes
        /// them by ref with this time to ProcessDataCounter on each ProcessTimeout.
        /// </summary>
        private DateTime dataCounterRxDateTime = DateTime.UtcNow;
        private long dataCounterRx = 0;
        private long dataCounterRxMessages = 0;

        /// <summary>
        /// Transmit counters, filled by ProcessDataOut and passed on the same way by
        /// ProcessDataCounterTx.
        /// </summary>
        private DateTime dataCounterTxDateTime = DateTime.UtcNow;
        private long dataCounterTx = 0;
        private long dataCounterTxMessages = 0;

        /// <summary>
        /// Running is reported as Ready while the client is not connected, and as Running again
        /// once it is.
        /// </summary>
        protected void ProcessStatus()
        {
            // Only Running and Ready are swapped; any other status message is passed on unchanged.
            var status = (string)Status.Message;
            if (status == Running || status == Ready)
                status = ClientHandle == 0 ? Ready : Running;
            OnStatusChanged(status);
        }

        private bool RegisterClient(string clientName)
        {
            var result = CanApiAPI.RegisterClient(clientName, out byte clientHandle);
            if (result != TPCANStatus.PCAN_ERROR_OK)
            {
                log.Warn($"{Name}: client {clientName} not registered: {Helper.GetErrorText((uint)result)}");
                return false;
            }
            ClientHandle = clientHandle;
            return true;
        }

        private bool SetDeviceName()
        {
            deviceName = Helper.GetHardwareName(Configuration.DeviceHandle);
            return !string.IsNullOrEmpty(deviceName);
        }

        /// <summary>
        /// The hardware must be plugged in and run one of the expected firmwares.
        /// </summary>
        private bool CheckHardware(byte deviceHandle)
        {
            // A handle the driver does not list means the adapter is unplugged, and a null info is
            // logged as "not found".
            var info = Helper.GetHardwareInfos().FirstOrDefault(p => p.Handle == deviceHandle);
            if (info == null || !expectedFirmwares.Contains(info.FirmwareVersion))
            {
                log.Warn($"{Name}: hardware {deviceHandle} not usable: {info?.ToString() ?? "not found"}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Message type 2 sends an extended (29 bit) id, any other a standard one.
        /// </summary>
        private bool SendMessage(Message message, ref TCANTimestamp sendTime)
        {
            // Data is cut to at most 8 bytes. Example: 10 bytes of data send the first 8.
            var msg = new TCANMsg
            {
                ID = message.Id,
                MsgType = message.MessageType == 2 ? TPCANMessageType.PCAN_MESSAGE_EXTENDED : TPCANMessageType.PCAN_MESSAGE_STANDARD,
                Len = (byte)Math.Min(message.Data.Length, 8),
            };
            Array.Copy(message.Data, msg.Data, msg.Len);
            var result = CanApiAPI.Write(ClientHandle, msg, ref sendTime);
            // Set after every write, whether it failed or not, so the pacing in ProcessDataOut
            // counts from the last attempt.
            dateTimeLastSent = DateTime.UtcNow;
            if (result != TPCANStatus.PCAN_ERROR_OK)
            {
                log.Warn($"{Name}: {msg.ToStringExt()} not sent: {Helper.GetErrorText((uint)result)}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A new configuration reopens the client with it.
        /// </summary>
        protected override void ProcessUpdateConfiguration(IConfiguration configuration, EventHandler eventHandler)
        {
            var c = configuration as IConfigurationPcanUsb;
            if (c == null)
                return;
            // Close runs with the old configuration, so the old RemoveNetOnClose decides whether
            // the net is removed. Open then runs with the new configuration.
            Close();
            Configuration = c;
            new FileConfiguration(c).UpdateData(eventHandler);
            Open();
        }
    }
}
