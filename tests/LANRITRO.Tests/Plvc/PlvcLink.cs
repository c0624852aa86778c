using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.Devices.Plvc.Transmit.XModem;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.IO.Serial;
using PlvcController;
using Xunit;
using File = System.IO.File;
using Helper = LANRITRO.IO.Can.Peak.PcanUsb.Helper;

namespace LANRITRO.Tests.Plvc
{
    /// <summary>
    /// A PLVC manager as the screens use it, joined over a socat pty pair, or over CAN on the
    /// CanApi2 stand-in's bus, to the controller stand-in: GetId with the protocol,
    /// ConnectToIoEndpoint, Start.
    /// </summary>
    public sealed class PlvcLink : IDisposable
    {
        public const string DeviceId = "plvc1";

        /// <summary>
        /// A "Plvc 4" with extension "PWM1", and values at the addresses of the catalogue.
        /// </summary>
        public static readonly Dictionary<ushort, short> Values = new Dictionary<ushort, short>
        {
            { 0x00, 4 }, { 0x01, 0 }, { 0x02, 1 }, { 0x03, 0 }, { 0x04, 0 }, { 0x05, 1234 },
            { 0x10, 1234 }, { 0x11, 500 }, { 0x12, 1 }, { 0x13, 0 }, { 0x20, 5 },
            { 0x30, 1000 }, { 0x31, 20 }, { 0x32, 100 }, { 0x40, 3 }, { 0x41, 0 }, { 0x42, 5 },
            { 0x50, 0 }, { 0x51, 0 }, { 0x52, 0 }, { 0x53, 0 }, { 0x54, 0 }, { 0x60, 0x3214 }, { 0x61, 0x3214 }, { 0x100, 0 },
        };

        private readonly string folder = Directory.CreateTempSubdirectory("plvc-pty").FullName;
        private readonly Process socat;

        public Controller Controller { get; }
        public PlvcManager Manager { get; } = new PlvcManager();
        public ConfigurationPlvc Configuration { get; }
        public BlockingCollection<EventArgs> DataIn { get; } = new BlockingCollection<EventArgs>();
        private readonly ManualResetEventSlim identified = new ManualResetEventSlim();

        /// <summary>
        /// The device the manager's data named when the device was first identified.
        /// </summary>
        public string IdAtIdentification { get; private set; }

        /// <summary>
        /// Without start, the link is the controller and its port (Configuration) alone, for a
        /// manager that the program starts.
        /// </summary>
        public PlvcLink(string protocol, int clientTimeoutInMs = 60000, bool overCan = false, bool start = true)
        {
            if (overCan)
            {
                ushort baudRate = Helper.GetBaudRatePeak(1_000_000);
                Controller = Controller.OnCan(CanApi2.CanApiAPI.PCAN_USBBUS1, baudRate, 0);
                Configuration = new ConfigurationPlvcCanPeak { ConfigurationPcanUsb = new ConfigurationPcanUsb { ClientName = DeviceId, DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = baudRate } };
            }
            else
            {
                string portA = Path.Combine(folder, "ttyA"), portB = Path.Combine(folder, "ttyB");
                socat = Process.Start("socat", $"pty,raw,echo=0,link={portA} pty,raw,echo=0,link={portB}");
                Assert.True(WaitFor(() => File.Exists(portA) && File.Exists(portB)), "socat made no pty pair");
                Controller = Controller.OnSerialPort(portB, 9600);
                Configuration = new ConfigurationPlvcSerial
                {
                    ConfigurationSerial = new ConfigurationSerial { PortName = portA, BaudRate = 9600, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One, Handshake = Handshake.None },
                };
            }
            foreach (var value in Values)
                Controller.Values[value.Key] = value.Value;
            Configuration.Id = DeviceId;
            Configuration.ClientTimeoutInMs = clientTimeoutInMs;
            Manager.DeviceIdentified += (s, e) => { IdAtIdentification ??= Manager.DeviceData.IdPlvc; identified.Set(); };
            Manager.DataInEvent += (s, e) => DataIn.Add(e);
            if (!start)
                return;
            Manager.GetId("test", protocol, Configuration, null);
            Manager.ConnectToIoEndpoint(DeviceId);
            Manager.Start(DeviceId, "test");
        }

        /// <summary>
        /// Waits for the identification the manager asks for once the device is ready.
        /// </summary>
        public void WaitIdentified()
        {
            Assert.True(identified.Wait(10000), "device not identified");
        }

        public DeviceDatum Datum(string paramName) => Manager.DeviceData.Get(paramName);

        /// <summary>
        /// Takes the controller's requests until one matches.
        /// </summary>
        public string Request(Func<string, bool> predicate)
        {
            using var timeout = new CancellationTokenSource(5000);
            for (;;)
            {
                string request = Controller.Requests.Take(timeout.Token);
                if (predicate(request))
                    return request;
            }
        }

        /// <summary>
        /// Takes the transfer's messages until its end (EOT or CAN); the others go to steps.
        /// </summary>
        public Dictionary<string, object> Transfer(List<Dictionary<string, object>> steps = null)
        {
            using var timeout = new CancellationTokenSource(15000);
            for (;;)
                if ((DataIn.Take(timeout.Token) as ObjectEventArgs)?.Object is Dictionary<string, object> dict && dict.TryGetValue("Command", out object command))
                {
                    if (command is Command.EOT or Command.PLVC_WRITE_DONE_CAN)
                        return dict;
                    steps?.Add(dict);
                }
        }

        public void Dispose()
        {
            Manager.DisconnectFromIoEndpoint(DeviceId);
            Manager.Stop();
            Controller.Dispose();
            socat?.Kill();
            socat?.WaitForExit();
            Directory.Delete(folder, true);
        }

        public static bool WaitFor(Func<bool> condition, int timeoutInMs = 5000)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                if (stopwatch.ElapsedMilliseconds > timeoutInMs)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
