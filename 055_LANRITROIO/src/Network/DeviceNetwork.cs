namespace LANRITRO.IO.Network
{
    using System;
    using System.Diagnostics;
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
                return default(ConfigurationNetwork);
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the client.
        /// </summary>
        public TcpClient Client
        {
            get
            {
                return default(TcpClient);
            }

            set
            {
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
                return default(byte);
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
                return default(int);
            }

            set
            {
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
        }

        /// <summary>
        /// The open.
        /// </summary>
        protected override void Open()
        {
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
            return true;
        }

        /// <summary>
        /// The close.
        /// </summary>
        protected override void Close()
        {
        }

        /// <summary>
        /// The on read ready.
        /// </summary>
        protected override void OnDataIn()
        {
        }

        /// <summary>
        /// The device_ data out event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void ProcessDataOut(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The process timeout.
        /// </summary>
        protected override void ProcessTimeout()
        {
        }

        /// <summary>
        /// Process data counter rx.
        /// </summary>
        private void ProcessDataCounterRx()
        {
        }

        /// <summary>
        /// Process data counter tx.
        /// </summary>
        private void ProcessDataCounterTx()
        {
        }

        /// <summary>
        /// Process the port status.
        /// </summary>
        protected void ProcessStatus()
        {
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
            return true;
        }

        /// <summary>
        /// The message to byte array.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The <see cref="byte[]"/>.
        /// </returns>
        private static byte[] MessageToByteArray(Message obj)
        {
            // Converts a Message into the bytes that go on the wire; ByteArrayToMessage goes the
            // other way, so the two must keep the same layout.
            return default(byte[]);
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
            // MessageToByteArray writes.
            return default(Message);
        }
    }
}
