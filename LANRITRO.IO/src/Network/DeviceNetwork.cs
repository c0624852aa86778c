namespace LANRITRO.IO.Network
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Net.Sockets;
    using System.Xml.Serialization;

    using Can;

	/// <summary>
	/// The network device.
	/// </summary>
	public class DeviceNetwork : IoDeviceOutputInputBase
    {
        /// <summary>
        /// The stopwatch reopen.
        /// </summary>
        private readonly Stopwatch stopwatchReopen;

        /// <summary>
        /// The data counter tx date time.
        /// </summary>
        private DateTime dataCounterTxDateTime;

        /// <summary>
        /// The data counter tx.
        /// </summary>
        private long dataCounterTx;

        /// <summary>
        /// The data counter tx messages.
        /// </summary>
        private long dataCounterTxMessages;

        /// <summary>
        /// The date time last data in.
        /// </summary>
        private DateTime dateTimeLastDataIn;

        /// <summary>
        /// The data counter rx date time.
        /// </summary>
        private DateTime dataCounterRxDateTime;

        /// <summary>
        /// The data counter rx messages.
        /// </summary>
        private long dataCounterRxMessages;

        /// <summary>
        /// The data counter rx.
        /// </summary>
        private long dataCounterRx;

        /// <summary>
        /// TCP/IP configuration.
        /// </summary>
        private ConfigurationNetwork configuration;

        /// <summary>
        /// TCP/IP client device.
        /// </summary>
        private TcpClient client;

        /// <summary>
        /// The client handle.
        /// </summary>
        private readonly byte clientHandle;

        /// <summary>
        /// Time to reopen the registration port.
        /// </summary>
        private int reOpenInterval;

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        public ConfigurationNetwork Configuration
        {
            get
            {
                return configuration;
            }

            set
            {
                configuration = value;
            }
        }

        /// <summary>
        /// Gets or sets the client.
        /// </summary>
        public TcpClient Client
        {
            get
            {
                return client;
            }

            set
            {
                client = value;
            }
        }

        /// <summary>
        /// Gets the client handle.
        /// </summary>
        public byte ClientHandle
        {
            // Read only, and its backing field is readonly, so the handle is fixed once the
            // constructor has finished.
            get
            {
                return clientHandle;
            }
        }

        /// <summary>
        /// Gets or sets the re open interval.
        /// </summary>
        public int ReOpenInterval
        {
            // Interval before the link is opened again, timed by the readonly reopen stopwatch.
            get
            {
                return reOpenInterval;
            }

            set
            {
                reOpenInterval = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceNetwork"/> class.
        /// </summary>
        /// <param name="config">
        /// The config.
        /// </param>
        /// <exception cref="Exception">
        /// </exception>
        public DeviceNetwork(ConfigurationNetwork config)
          : base(config)
        {
            if (config == null)
                throw new Exception("config == null");
            configuration = config;
            stopwatchReopen = Stopwatch.StartNew();
            // The socket is read when the interval comes round, so the interval is short.
            ProcessInterval = 10;
        }

        /// <summary>
        /// Bytes received that do not yet make a whole message.
        /// </summary>
        private readonly List<byte> received = new List<byte>();

        /// <summary>
        /// The open.
        /// </summary>
        protected override void Open()
        {
            if (Configuration == null)
                return;
            Connect(Configuration.IPAddress, Configuration.Port);
        }

        /// <summary>
        /// The connect.
        /// </summary>
        /// <param name="iPAddress">
        /// The i p address.
        /// </param>
        /// <param name="port">
        /// The port.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool Connect(string iPAddress, ushort port)
        {
            // Returns a bool so Open can react to a failed connection instead of getting an
            // exception from it.
            try
            {
                client = new TcpClient();
                client.Connect(iPAddress, port);
                received.Clear();
                return true;
            }
            catch (Exception ex)
            {
                log.Warn($"{Name}: no connection to {iPAddress}:{port}", ex);
                Close();
                return false;
            }
        }

        /// <summary>
        /// The close.
        /// </summary>
        protected override void Close()
        {
            client?.Close();
            client = null;
        }

        /// <summary>
        /// Reads what the socket holds and publishes each whole message in it, its data led by
        /// the two bytes of the receive time in ms, as the PCAN-USB device does.
        /// </summary>
        protected override void OnDataIn()
        {
            if (client?.Connected != true || client.Available == 0)
                return;
            var data = new byte[client.Available];
            var size = client.GetStream().Read(data, 0, data.Length);
            dateTimeLastDataIn = DateTime.Now;
            dataCounterRx += size;
            received.AddRange(data.Take(size));
            for (Message message; (message = ByteArrayToMessage(received.ToArray())) != null;)
            {
                received.RemoveRange(0, MessageToByteArray(message).Length);
                dataCounterRxMessages++;
                var timestamp = (ushort)Environment.TickCount;
                var bytes = BitConverter.GetBytes(timestamp).Concat(message.Data).ToArray();
                PublishDataInEvent(this, new DataPublisherEventArgs(message.Id, bytes, timestamp) { DeviceId = Id });
            }
        }

        /// <summary>
        /// The device_ data out event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void ProcessDataOut(object sender, EventArgs e)
        {
            // A CAN message goes in the message layout; other data as it is.
            var args = e as EventArgsDataInOut;
            if (args?.Data == null)
                return;
            var bytes = args is DataPublisherEventArgs can
                ? MessageToByteArray(new Message(can.Id, can.Data, can.MessageType))
                : args.Data;
            if (SendMessage(bytes))
            {
                dataCounterTx += bytes.Length;
                dataCounterTxMessages++;
            }
        }

        /// <summary>
        /// The process timeout.
        /// </summary>
        protected override void ProcessTimeout()
        {
            OnDataIn();
            ProcessDataCounterRx();
            ProcessDataCounterTx();
            ProcessStatus();

            if ((stopwatchReopen.ElapsedMilliseconds >= ReOpenInterval) && (client?.Connected != true))
            {
                stopwatchReopen.Restart();
                Close();
                Open();
            }
        }

        /// <summary>
        /// Process data counter rx.
        /// </summary>
        private void ProcessDataCounterRx()
        {
            ProcessDataCounter(nameof(DataCounterRx), ref dataCounterRxDateTime, ref dataCounterRx, ref dataCounterRxMessages);
        }

        /// <summary>
        /// Process data counter tx.
        /// </summary>
        private void ProcessDataCounterTx()
        {
            ProcessDataCounter(nameof(DataCounterTx), ref dataCounterTxDateTime, ref dataCounterTx, ref dataCounterTxMessages);
        }

        /// <summary>
        /// Process the port status: Running is reported as Ready while there is no connection,
        /// and as Running again once there is.
        /// </summary>
        protected void ProcessStatus()
        {
            var status = (string)Status.Message;
            if (status == Running || status == Ready)
                status = client?.Connected != true ? Ready : Running;
            OnStatusChanged(status);
        }

        /// <summary>
        /// The send message.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool SendMessage(byte[] message)
        {
            // Returns a bool so callers can tell whether the message was sent.
            if (client?.Connected != true)
                return false;
            try
            {
                client.GetStream().Write(message, 0, message.Length);
                return true;
            }
            catch (Exception ex)
            {
                log.Warn($"{Name}: send failed", ex);
                Close();
                return false;
            }
        }

        /// <summary>
        /// The message to byte array.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <returns>
        /// The <see cref="byte[]"/>.
        /// </returns>
        private static byte[] MessageToByteArray(Message message)
        {
            // Converts a Message into the bytes that go on the wire; ByteArrayToMessage goes the
            // other way, so the two must keep the same layout: the count of the bytes that
            // follow, the id (4 bytes, least significant first), the message type, the data.
            var data = message.Data ?? new byte[0];
            return new[] { (byte)(5 + data.Length) }
                .Concat(BitConverter.GetBytes(message.Id))
                .Concat(new[] { message.MessageType })
                .Concat(data)
                .ToArray();
        }

        /// <summary>
        /// The byte array to message.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <returns>
        /// The <see cref="Message"/>.
        /// </returns>
        private static Message ByteArrayToMessage(byte[] data)
        {
            // Rebuilds a Message from received bytes and has to match the layout that
            // MessageToByteArray writes. Null while the bytes do not yet hold a whole message.
            if (data.Length < 6 || data.Length < 1 + data[0])
                return null;
            return new Message(BitConverter.ToUInt32(data, 1), data.Skip(6).Take(data[0] - 5).ToArray(), data[5]);
        }
    }
}
