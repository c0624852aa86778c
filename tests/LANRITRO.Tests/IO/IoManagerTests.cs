/*
 * Drives serial, PCAN-USB and TCP network devices through IoManager the way its callers do, and
 * one test drives a DeviceManagerSerial directly. Get asks for a device by its configuration and
 * takes the device id from the dictionary its callback answers with. Connect adds Start and waits
 * for Running. Received and the inline DataInEvent handlers gather incoming events on
 * BlockingCollections, so the test thread can block until they arrive. WaitFor and Take with a 5 s
 * token give up, so a device that never answers fails the test instead of hanging it. Serial tests
 * get their ports from socat through PtyPair.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.IO;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Network;
using LANRITRO.IO.Serial;
using Xunit;
using File = System.IO.File;
using Helper = LANRITRO.IO.Can.Peak.PcanUsb.Helper;
using States = LANRITRO.IO.States;

namespace LANRITRO.Tests.IO
{
    /// <summary>
    /// Devices reached through IoManager as its callers do: Get with a callback, Start, DataOut,
    /// DataInEvent, Stop.
    /// </summary>
    public class IoManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test has its own
        /// IoManager, and Dispose stops it after that test.
        /// </summary>
        private readonly IoManager io = new IoManager();

        public void Dispose() => io.Stop();

        [Fact]
        public void SerialDeviceExchangesBytesOverAPtyPair()
        {
            // The device starts before its port is there: Ready until it opens the port, then Running.
            using var pty = new PtyPair();
            // The ports do not exist yet, because Link comes later, so the device cannot open its
            // port on Start.
            var deviceId = Get("terminal", Serial(pty.PortA));
            io.Start("terminal", deviceId);
            Assert.True(WaitFor(() => io.GetStatus(deviceId) == States.Ready), $"{deviceId} is not ready");
            pty.Link();
            Assert.True(WaitFor(() => io.GetStatus(deviceId) == States.Running), $"{deviceId} does not run");
            // Subscribe before the other end writes, so that no incoming event is missed.
            var received = Received();
            using var other = new SerialPort(pty.PortB, 9600) { ReadTimeout = 5000 };
            other.Open();

            other.Write(new byte[] { 1, 2, 3 }, 0, 3);
            // Collect joins events, because the three bytes may come as one event or several, such
            // as [1] then [2, 3].
            Assert.Equal(new byte[] { 1, 2, 3 }, Collect(received, 3));

            io.DataOut(this, new EventArgsDataInOut(null, new byte[] { 4, 5 }) { DeviceId = deviceId });
            // Each ReadByte blocks for at most the port's 5000 ms ReadTimeout.
            Assert.Equal(new byte[] { 4, 5 }, new[] { (byte)other.ReadByte(), (byte)other.ReadByte() });
        }

        [Fact]
        public void PcanUsbDevicesTalkOverTheAdapterLoopback()
        {
            // Both clients get the same adapter handle and bit rate.
            var baudRate = Helper.GetBaudRatePeak(500_000);
            var logger = Connect("logger", new ConfigurationPcanUsb { ClientName = "logger", DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = baudRate });
            var node = Connect("node", new ConfigurationPcanUsb { ClientName = "node", DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = baudRate });
            var received = Received();

            io.DataOut(this, new DataPublisherEventArgs(0x7E1, new byte[] { 7, 1, 2 }, (byte)1) { DeviceId = node });

            // The node sends, and the message must come in from the logger's device id. The token
            // cancels Take after 5 s, which throws and fails the test.
            var message = (DataPublisherEventArgs)received.Take(new CancellationTokenSource(5000).Token);
            Assert.Equal(logger, message.DeviceId);
            Assert.Equal(0x7E1u, message.Id);
            // Two bytes of receive time lead the data.
            Assert.Equal(new byte[] { 7, 1, 2 }, message.Data.Skip(2));
        }

        [Fact]
        public void TheAdapterMonitorPublishesTheRatesOfTheLoopbackTraffic()
        {
            // A net of its own, so that other tests' messages reach neither client; the rates,
            // counted for the whole adapter, may only be higher for them.
            var baudRate = Helper.GetBaudRatePeak(125_000);
            var node = Connect("counted", new ConfigurationPcanUsb { ClientName = "counted", DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = baudRate });
            Connect("counter", new ConfigurationPcanUsb { ClientName = "counter", DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = baudRate });
            var samples = new BlockingCollection<Dictionary<string, object>>();
            io.DataInEvent += (s, e) =>
            {
                // Only samples that the monitor publishes as dictionaries are kept; other data
                // events are ignored.
                if (s is DevicePcanUsbMonitor && (e as ObjectEventArgs)?.Object is Dictionary<string, object> sample)
                    samples.Add(sample);
            };
            var rates = new[] { "BitsPerSecond", "BitsReceivedPerSecond", "BitsTransmittedPerSecond", "MessagesPerSecond", "MessagesReceivedPerSecond", "MessagesTransmittedPerSecond" };

            // The first reading of the counters gives no rate yet; the next ones grow with the
            // messages sent meanwhile.
            Dictionary<string, object> found = null;
            // Each poll sends one more message, so the traffic keeps growing. Each sample taken is
            // used up, and the wait ends at the first sample in which all six rates are doubles
            // above zero.
            Assert.True(WaitFor(() =>
            {
                io.DataOut(this, new DataPublisherEventArgs(0x123, new byte[] { 1, 2, 3, 4 }, (byte)1) { DeviceId = node });
                return samples.TryTake(out found) && rates.All(p => found[p] is double rate && rate > 0);
            }), "the monitor published no growing rates");
            // The sample that passed also carries the adapter's handle and its type name.
            Assert.Equal(CanApi2.CanApiAPI.PCAN_USBBUS1, found[nameof(DevicePcanUsbMonitor.DeviceHandle)]);
            Assert.Equal("PCAN-USB", found[nameof(DevicePcanUsbMonitor.DeviceType)]);
        }

        [Fact]
        public void TheAdaptersFoundAreToldWithTheirCondition()
        {
            var told = new BlockingCollection<HardwareInfo>();
            io.ConnectionDeviceStatusChanged += (s, e) =>
            {
                // Only status events from the monitor manager that list this adapter's handle are
                // collected.
                if ((s as DevicePcanUsbMonitorManager)?.HardwareInfos?.FirstOrDefault(p => p.Handle == CanApi2.CanApiAPI.PCAN_USBBUS1) is HardwareInfo info)
                    told.Add(info);
            };
            // A net runs on the adapter: it is occupied.
            Connect("occupying", new ConfigurationPcanUsb { ClientName = "occupying", DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = Helper.GetBaudRatePeak(250_000) });

            HardwareInfo adapter = null;
            // Earlier reports of the adapter are taken and dropped until one says it is started
            // and occupied by the net above.
            Assert.True(WaitFor(() => told.TryTake(out adapter) && adapter.Start && adapter.ChannelCondition == LANRITRO.IO.Can.TPCANChannelCondition.PCAN_CHANNEL_OCCUPIED), "the adapter was not told");
            Assert.Equal(Helper.GetHardwareName(CanApi2.CanApiAPI.PCAN_USBBUS1), adapter.Name);
        }

        [Fact]
        public void AClientIsConnectedToTheNetItIsGiven()
        {
            const byte net = 0xF0;
            // The net and the client are made directly with CanApi2, without IoManager, and the
            // finally block removes them again even when an assertion fails.
            CanApi2.CanApiAPI.CreateNet(net, CanApi2.CanApiAPI.PCAN_USBBUS1, null, Helper.GetBaudRatePeak(50_000), CanApi2.CanApiAPI.MSGTYPE_STANDARD);
            CanApi2.CanApiAPI.RegisterClient("joining", out byte client);
            try
            {
                Assert.True(Helper.Connect(client, net));
                // ActiveClients maps each client to the net it is connected to, here 0xF0.
                Assert.Equal(net, CanApi2.CanApiAPI.ActiveClients[client]);
            }
            finally
            {
                CanApi2.CanApiAPI.RemoveClient(client);
                CanApi2.CanApiAPI.RemoveNet(net);
            }
        }

        [Fact]
        public void NetworkDeviceExchangesCanMessagesWithATcpServer()
        {
            // Port 0 lets the system pick a free port, which is read back on the next lines.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
                var deviceId = Connect("gateway", new ConfigurationNetwork { IPAddress = "127.0.0.1", Port = port });
                using var server = listener.AcceptTcpClient();
                var stream = server.GetStream();
                stream.ReadTimeout = 5000;
                var received = Received();

                // count of bytes that follow, id (least significant first), type, data
                stream.Write(new byte[] { 7, 0xE9, 0x07, 0, 0, 1, 0xAA, 0xBB });
                // The frame's length byte is 7: four id bytes, one type byte and two data bytes.
                // Read least significant first, E9 07 00 00 gives 0x7E9.
                var message = (DataPublisherEventArgs)received.Take(new CancellationTokenSource(5000).Token);
                Assert.Equal(0x7E9u, message.Id);
                Assert.Equal(new byte[] { 0xAA, 0xBB }, message.Data.Skip(2));

                // The device must frame this message as 8 (4 id + 1 type + 3 data), then E1 07 00
                // 00, type 1 and data 1 2 3, which is 9 bytes on the wire.
                io.DataOut(this, new DataPublisherEventArgs(0x7E1, new byte[] { 1, 2, 3 }, (byte)1) { DeviceId = deviceId });
                var bytes = new byte[9];
                // Read may return fewer bytes than asked for, so the loop goes on until all 9
                // bytes are in. Each Read fails after the stream's 5000 ms ReadTimeout.
                for (int read = 0; read < bytes.Length;)
                    read += stream.Read(bytes, read, bytes.Length - read);
                Assert.Equal(new byte[] { 8, 0xE1, 0x07, 0, 0, 1, 1, 2, 3 }, bytes);
            }
            finally
            {
                // Stopping the listener in finally frees the port even when an assertion fails.
                listener.Stop();
            }
        }

        [Fact]
        public void APortInUseByADeviceIsNotOpenedASecondTime()
        {
            // Here the ports are linked first, because Connect waits until the device runs with
            // its port open.
            using var pty = new PtyPair().Link();
            var first = Connect("terminal", Serial(pty.PortA));

            var configuration = Serial(pty.PortA);
            // Only the baud rate differs from the first device's configuration. The same device id
            // must still come back, so the port is not opened a second time.
            configuration.BaudRate = 19200;
            var second = Get("scope", configuration);

            Assert.Equal(first, second);
        }

        [Fact]
        public void ADeviceRunsWhileARequesterRefersToIt()
        {
            // A manager of its own. A short reference-check interval lets the device stop well
            // within WaitFor's 5 s once no requester is left.
            var manager = new DeviceManagerSerial { IntervalReferenceCheck = 50 };
            manager.Start();
            try
            {
                // The port does not exist, so the running state here comes from the references
                // alone, not from an open port.
                var deviceId = manager.Add(Serial("/nonexistent/ttyIO"));
                var device = (BaseObjectImplementation)manager.GetDevice(deviceId);
                manager.Start("terminal", deviceId);
                manager.Start("scope", deviceId);
                manager.Start("scope", deviceId);
                // Starting twice from "scope" counts once: "terminal" and "scope" make 2.
                Assert.Equal(2, manager.GetReferenceCount(deviceId));

                manager.Stop("terminal", deviceId);
                // The pause spans several reference checks, so a device that stopped while "scope"
                // still refers to it would be caught.
                Thread.Sleep(300);
                Assert.True(device.IsRunning);

                manager.Stop("scope", deviceId);
                Assert.True(WaitFor(() => !device.IsRunning));
            }
            finally
            {
                manager.Stop();
            }
        }

        private static ConfigurationSerial Serial(string portName) => new ConfigurationSerial
        {
            PortName = portName, BaudRate = 9600, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One, Handshake = Handshake.None,
        };

        /// <summary>
        /// The callback can answer later, so the answer is queued and taken with a 5 s limit. It
        /// must name this sender as target and report success, and its Device entry is the id.
        /// </summary>
        private string Get(string sender, IConfiguration configuration)
        {
            var answers = new BlockingCollection<Dictionary<string, object>>();
            io.Get(sender, configuration, (s, e) => answers.Add(e.GetDictionary()));
            var answer = answers.Take(new CancellationTokenSource(5000).Token);
            Assert.Equal(sender, answer[Key.Target]);
            Assert.True((bool)answer[Key.Result]);
            return (string)answer[Key.Device];
        }

        /// <summary>
        /// Gets the device, starts it and waits until it runs with its port open.
        /// </summary>
        private string Connect(string sender, IConfiguration configuration)
        {
            var deviceId = Get(sender, configuration);
            io.Start(sender, deviceId);
            Assert.True(WaitFor(() => io.GetStatus(deviceId) == States.Running), $"{deviceId} does not run");
            return deviceId;
        }

        private BlockingCollection<EventArgsDataInOut> Received()
        {
            var received = new BlockingCollection<EventArgsDataInOut>();
            io.DataInEvent += (s, e) =>
            {
                // Events without data are skipped. Each call adds another handler, so every
                // collection gets its own copy of the data events.
                if (e is EventArgsDataInOut data && data.Data != null)
                    received.Add(data);
            };
            return received;
        }

        /// <summary>
        /// One token covers the whole loop, so the limit is 5 s in total, not per event. The result
        /// can hold more than count bytes if the last event overshoots.
        /// </summary>
        private static byte[] Collect(BlockingCollection<EventArgsDataInOut> received, int count)
        {
            var bytes = new List<byte>();
            using var timeout = new CancellationTokenSource(5000);
            while (bytes.Count < count)
                bytes.AddRange(received.Take(timeout.Token).Data);
            return bytes.ToArray();
        }

        /// <summary>
        /// Polls every 20 ms. It returns false once the condition still fails after more than 5000
        /// ms.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                if (stopwatch.ElapsedMilliseconds > 5000)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Two linked pseudo terminals made by socat: what is written to one is read from the other.
        /// </summary>
        private sealed class PtyPair : IDisposable
        {
            /// <summary>
            /// A new temporary folder for each pair, so that the port links of different tests
            /// cannot clash.
            /// </summary>
            private readonly string folder = Directory.CreateTempSubdirectory("io-pty").FullName;
            private Process socat;

            public string PortA => Path.Combine(folder, "ttyA");
            public string PortB => Path.Combine(folder, "ttyB");

            /// <summary>
            /// Makes the two ports, which are not there before.
            /// </summary>
            public PtyPair Link()
            {
                socat = Process.Start("socat", $"pty,raw,echo=0,link={PortA} pty,raw,echo=0,link={PortB}");
                // The links appear only once socat has made the ptys, so this waits for both.
                Assert.True(WaitFor(() => File.Exists(PortA) && File.Exists(PortB)), "socat made no pty pair");
                return this;
            }

            public void Dispose()
            {
                // socat is null when Link was never called. The process is waited for, so it has
                // exited before its folder is deleted.
                socat?.Kill();
                socat?.WaitForExit();
                Directory.Delete(folder, true);
            }
        }
    }
}
