// Stand-in for the PEAK CAN driver API (CanApi2) and the PCAN-USB adapter behind it. The adapter is
// a device: this stand-in keeps a hardware list, the nets created on it and the clients registered
// with the driver, and loops every message a client writes to the other clients on the same net,
// counting per hardware the messages and bits it carries.
// Only the members LANRITRO.IO calls are here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace CanApi2
{
    public static class CanApiAPI
    {
        public const byte PCAN_USBBUS1 = 1;
        public const byte PCAN_OBJECT_ILLEGAL_HANDLE = 0xFF;

        public const int PCAN_BAUD_1M = 0x0014;

        public const int MSGTYPE_STANDARD = (int)TPCANMessageType.PCAN_MESSAGE_STANDARD;
        public const int MSGTYPE_RTR = (int)TPCANMessageType.PCAN_MESSAGE_RTR;
        public const int MSGTYPE_EXTENDED = (int)TPCANMessageType.PCAN_MESSAGE_EXTENDED;
        public const int MSGTYPE_ERRFRAME = (int)TPCANMessageType.PCAN_MESSAGE_ERRFRAME;
        public const int MSGTYPE_STATUS = (int)TPCANMessageType.PCAN_MESSAGE_STATUS;

        public const int GETHARDWAREPARAMETER = 1;
        public const int GETCLIENTPARAMETER = 2;
        public const int GETNETPARAMETER = 3;
        public const int GETDRIVERPARAMETER = 4;

        public const ushort HWP_DEVICENUMBER = 1;
        public const ushort HWP_FIRMWAREVERSION = 2;
        public const ushort DEVICENAME = 3;
        public const ushort HWP_IDENTIFY = 4;
        public const ushort HWP_DEVICEID = 5;
        public const ushort HWP_IP_ADDRESS_LAST_USED = 6;
        public const ushort HWP_NETPORT_USED_CONNECT_CONTROLLER1 = 7;
        public const ushort HWP_NETPORT_USED_LISTEN_CONTROLLER1 = 8;
        public const ushort HWP_NETPORT_USED_CONNECT_CONTROLLER2 = 9;
        public const ushort HWP_NETPORT_USED_LISTEN_CONTROLLER2 = 10;
        public const ushort HWP_BRIDGE_FUNCTIONS = 11;
        public const ushort HWP2_CHANNEL = 12;
        public const ushort HWP2_TIME_TO_LIVE = 13;
        public const ushort FEAT_FLAGS = 14;
        public const ushort FEAT_FLAGS_EX = 15;
        public const ushort HWP_JOYSTICKMODE = 16;
        public const ushort HWP_HARDWARETYPE = 17;

        /// <summary>
        /// The hardware's counters since the driver started: messages and bits written by its
        /// clients (transmitted), handed to its clients (received), and both (total).
        /// </summary>
        public const ushort HWP_MESSAGECOUNT = 18;
        public const ushort HWP_MESSAGECOUNT_RECEIVED = 19;
        public const ushort HWP_MESSAGECOUNT_TRANSMITTED = 20;
        public const ushort HWP_BITCOUNT = 21;
        public const ushort HWP_BITCOUNT_RECEIVED = 22;
        public const ushort HWP_BITCOUNT_TRANSMITTED = 23;
        public const ushort HWP_MAXIMUM = 23;

        public const ushort NETP_BAUDRATE = 1;
        public const ushort NETP_HARDWARE = 2;
        public const ushort NETP_MAXIMUM = 2;

        /// <summary>
        /// Client and driver parameters: the client's net and its count of queued messages; the
        /// driver's count of nets and of clients.
        /// </summary>
        public const ushort PARAMETER_NET = 1;
        public const ushort PARAMETER_QUEUED = 2;
        public const ushort PARAMETER_MAXIMUM = 2;

        private class Hardware
        {
            public byte Handle;
            public string Name;
            public byte DeviceNumber;
            public string FirmwareVersion;

            /// <summary>
            /// The counters by their parameter; one not there yet reads 0.
            /// </summary>
            public readonly Dictionary<ushort, int> Counts = new Dictionary<ushort, int>();

            /// <summary>
            /// Counts one message of the given bits under its direction's parameters and the totals.
            /// </summary>
            public void Count(ushort messageCount, ushort bitCount, int bits)
            {
                foreach (var (parameter, n) in new[] { (messageCount, 1), (HWP_MESSAGECOUNT, 1), (bitCount, bits), (HWP_BITCOUNT, bits) })
                    Counts[parameter] = (Counts.TryGetValue(parameter, out int count) ? count : 0) + n;
            }
        }

        private class Net
        {
            public byte Handle;
            public string Name;
            public byte Hardware;
            public int BaudRate;
        }

        private class Client
        {
            public byte Handle;
            public string Name;
            public byte? Net;
            public readonly Queue<TCANRcvMsg> Received = new Queue<TCANRcvMsg>();
        }

        private static readonly object locker = new object();
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// The adapter plugged in: one PCAN-USB.
        /// </summary>
        private static readonly List<Hardware> hardware = new List<Hardware>
        {
            new Hardware { Handle = PCAN_USBBUS1, Name = "PCAN-USB", DeviceNumber = 1, FirmwareVersion = "2.8" },
        };

        private static readonly Dictionary<byte, Net> nets = new Dictionary<byte, Net>();
        private static readonly Dictionary<byte, Client> clients = new Dictionary<byte, Client>();

        /// <summary>
        /// This stub always reports the one fixed PCAN-USB entry, whether an adapter is plugged in
        /// or not, while the real driver lists the hardware it actually finds.
        /// </summary>
        public static Dictionary<byte, string> GetHardwareHandleAndHardwareName()
        {
            lock (locker)
                return hardware.ToDictionary(p => p.Handle, p => p.Name);
        }

        public static Dictionary<byte, string> GetHardwareHandleAndFirmwareVersion()
        {
            lock (locker)
                return hardware.ToDictionary(p => p.Handle, p => p.FirmwareVersion);
        }

        public static Dictionary<byte, byte> GetHardwareHandleAndDeviceNumber()
        {
            lock (locker)
                return hardware.ToDictionary(p => p.Handle, p => p.DeviceNumber);
        }

        public static TCANLineInfo GetNetHandleAndNetName()
        {
            var info = new TCANLineInfo();
            lock (locker)
                info.Value.AddRange(nets.Values.Select(p => new TCANLineInfo.Line { LineHandle = p.Handle, LineName = p.Name }));
            return info;
        }

        public static Dictionary<byte, int> GetActiveBaudrateForNetHandle()
        {
            lock (locker)
                return nets.Values.ToDictionary(p => p.Handle, p => p.BaudRate);
        }

        public static Dictionary<byte, byte> GetHardwareHandlesForNetHandles()
        {
            lock (locker)
                return nets.Values.ToDictionary(p => p.Handle, p => p.Hardware);
        }

        public static Dictionary<byte, Pair<byte, int>> GetHardwareAndBaudrateForNetHandle()
        {
            lock (locker)
                return nets.Values.ToDictionary(p => p.Handle, p => new Pair<byte, int>(p.Hardware, p.BaudRate));
        }

        /// <summary>
        /// Client handle to the handle of the net it is connected to.
        /// </summary>
        public static Dictionary<byte, byte> ActiveClients
        {
            get
            {
                lock (locker)
                    return clients.Values.Where(p => p.Net.HasValue).ToDictionary(p => p.Handle, p => p.Net.Value);
            }
        }

        /// <summary>
        /// Creates a net on a hardware; a device number, when given, must be the hardware's.
        /// </summary>
        public static TPCANStatus CreateNet(byte netHandle, byte hardwareHandle, byte? deviceNumber, int baudRate, int messageType)
        {
            lock (locker)
            {
                var hw = hardware.FirstOrDefault(p => p.Handle == hardwareHandle);
                if (hw == null || (deviceNumber.HasValue && deviceNumber.Value != hw.DeviceNumber))
                    return TPCANStatus.PCAN_ERROR_ILLHW;
                if (netHandle == PCAN_OBJECT_ILLEGAL_HANDLE || nets.ContainsKey(netHandle))
                    return TPCANStatus.PCAN_ERROR_ILLNET;
                if (baudRate == 0)
                    return TPCANStatus.PCAN_ERROR_ILLPARAMVAL;
                nets[netHandle] = new Net { Handle = netHandle, Name = $"PCAN_USBBUS{hardwareHandle}_{netHandle}", Hardware = hardwareHandle, BaudRate = baudRate };
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        /// <summary>
        /// Removes the net; its clients stay registered but are no longer connected.
        /// </summary>
        public static bool RemoveNet(byte netHandle)
        {
            lock (locker)
            {
                foreach (var client in clients.Values.Where(p => p.Net == netHandle))
                    client.Net = null;
                return nets.Remove(netHandle);
            }
        }

        /// <summary>
        /// Drops every message queued for the clients on the hardware's nets.
        /// </summary>
        public static bool ResetHardware(byte hardwareHandle)
        {
            lock (locker)
            {
                if (hardware.All(p => p.Handle != hardwareHandle))
                    return false;
                foreach (var client in clients.Values.Where(p => p.Net.HasValue && nets[p.Net.Value].Hardware == hardwareHandle))
                    client.Received.Clear();
                return true;
            }
        }

        public static TPCANStatus RegisterClient(string name, out byte clientHandle)
        {
            lock (locker)
            {
                clientHandle = 1;
                while (clients.ContainsKey(clientHandle))
                    clientHandle++;
                if (clientHandle == PCAN_OBJECT_ILLEGAL_HANDLE)
                    return TPCANStatus.PCAN_ERROR_ILLCLIENT;
                clients[clientHandle] = new Client { Handle = clientHandle, Name = name };
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus RemoveClient(byte clientHandle)
        {
            lock (locker)
                return clients.Remove(clientHandle) ? TPCANStatus.PCAN_ERROR_OK : TPCANStatus.PCAN_ERROR_ILLCLIENT;
        }

        public static TPCANStatus ConnectToNet(byte clientHandle, byte netHandle)
        {
            lock (locker)
            {
                if (!clients.TryGetValue(clientHandle, out Client client))
                    return TPCANStatus.PCAN_ERROR_ILLCLIENT;
                if (!nets.ContainsKey(netHandle))
                    return TPCANStatus.PCAN_ERROR_ILLNET;
                client.Net = netHandle;
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        /// <summary>
        /// Puts the message on the client's net: every other client on it receives a copy. The
        /// hardware of the net counts the message as transmitted, and each copy as received, with
        /// the bits of its frame: 47 (67 with an extended id) and 8 a data byte, stuff bits aside.
        /// </summary>
        public static TPCANStatus Write(byte clientHandle, TCANMsg msg, ref TCANTimestamp timestamp)
        {
            lock (locker)
            {
                if (!clients.TryGetValue(clientHandle, out Client sender))
                    return TPCANStatus.PCAN_ERROR_ILLCLIENT;
                if (!sender.Net.HasValue)
                    return TPCANStatus.PCAN_ERROR_ILLNET;
                timestamp = Now();
                var hw = hardware.First(p => p.Handle == nets[sender.Net.Value].Hardware);
                int bits = (msg.MsgType.HasFlag(TPCANMessageType.PCAN_MESSAGE_EXTENDED) ? 67 : 47) + 8 * msg.Len;
                hw.Count(HWP_MESSAGECOUNT_TRANSMITTED, HWP_BITCOUNT_TRANSMITTED, bits);
                foreach (var client in clients.Values.Where(p => p != sender && p.Net == sender.Net))
                {
                    hw.Count(HWP_MESSAGECOUNT_RECEIVED, HWP_BITCOUNT_RECEIVED, bits);
                    var copy = new TCANMsg { ID = msg.ID, MsgType = msg.MsgType, Len = msg.Len, Data = (byte[])msg.Data.Clone() };
                    client.Received.Enqueue(new TCANRcvMsg { Mdsi = sender.Net.Value, CANMsg = copy, Timestamp = timestamp });
                }
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus Read(byte clientHandle, out TCANRcvMsg msg)
        {
            lock (locker)
            {
                msg = null;
                if (!clients.TryGetValue(clientHandle, out Client client))
                    return TPCANStatus.PCAN_ERROR_ILLCLIENT;
                if (client.Received.Count == 0)
                    return TPCANStatus.PCAN_ERROR_QRCVEMPTY;
                msg = client.Received.Dequeue();
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static TPCANStatus Parameters(TCANParameter parameter)
        {
            int? value = GetIntValue(parameter.Type, parameter.Handle, parameter.Parameter);
            if (value == null)
                return TPCANStatus.PCAN_ERROR_ILLPARAMTYPE;
            parameter.Value = value.Value;
            return TPCANStatus.PCAN_ERROR_OK;
        }

        /// <summary>
        /// Handle 0 is the driver itself; any other handle a hardware.
        /// </summary>
        public static TPCANStatus ParametersGetValue(byte handle, ushort parameter, out uint value)
        {
            int? result = GetIntValue(handle == 0 ? GETDRIVERPARAMETER : GETHARDWAREPARAMETER, handle, parameter);
            value = (uint)(result ?? 0);
            return result == null ? TPCANStatus.PCAN_ERROR_ILLPARAMTYPE : TPCANStatus.PCAN_ERROR_OK;
        }

        /// <summary>
        /// The hardware's text parameters: its name and firmware version.
        /// </summary>
        public static uint GetValue(int hardwareHandle, ushort parameter, out string value)
        {
            lock (locker)
            {
                value = null;
                var hw = hardware.FirstOrDefault(p => p.Handle == hardwareHandle);
                if (hw == null)
                    return (uint)TPCANStatus.PCAN_ERROR_ILLHW;
                if (parameter == HWP_FIRMWAREVERSION)
                    value = hw.FirmwareVersion;
                else if (parameter == DEVICENAME)
                    value = hw.Name;
                else
                    return (uint)TPCANStatus.PCAN_ERROR_ILLPARAMTYPE;
                return (uint)TPCANStatus.PCAN_ERROR_OK;
            }
        }

        public static string ErrorGetText(uint error)
        {
            if (error == (uint)TPCANStatus.PCAN_ERROR_OK)
                return "No error";
            var texts = new List<string>();
            foreach (var (status, text) in errorTexts)
                if ((error & (uint)status) == (uint)status)
                    texts.Add(text);
            return texts.Count > 0 ? string.Join("; ", texts) : $"Unknown error 0x{error:X}";
        }

        private static readonly (TPCANStatus, string)[] errorTexts =
        {
            (TPCANStatus.PCAN_ERROR_XMTFULL, "Transmit buffer full"),
            (TPCANStatus.PCAN_ERROR_BUSLIGHT, "Bus error: warning limit reached"),
            (TPCANStatus.PCAN_ERROR_BUSHEAVY, "Bus error: error passive"),
            (TPCANStatus.PCAN_ERROR_BUSOFF, "Bus off"),
            (TPCANStatus.PCAN_ERROR_QRCVEMPTY, "Receive queue empty"),
            (TPCANStatus.PCAN_ERROR_ILLHW, "Illegal hardware handle"),
            (TPCANStatus.PCAN_ERROR_ILLNET, "Illegal net handle"),
            (TPCANStatus.PCAN_ERROR_ILLCLIENT, "Illegal client handle"),
            (TPCANStatus.PCAN_ERROR_ILLPARAMTYPE, "Illegal parameter"),
            (TPCANStatus.PCAN_ERROR_ILLPARAMVAL, "Illegal parameter value"),
        };

        /// <summary>
        /// A text listing the hardware, nets and clients.
        /// </summary>
        public static string GetDiagnostic()
        {
            var sb = new StringBuilder();
            lock (locker)
            {
                foreach (var hw in hardware)
                    sb.AppendLine($"Hardware {hw.Handle}: {hw.Name}, device number {hw.DeviceNumber}, firmware {hw.FirmwareVersion}");
                foreach (var net in nets.Values)
                    sb.AppendLine($"Net {net.Handle}: {net.Name} on hardware {net.Hardware}, baud rate 0x{net.BaudRate:X4}");
                foreach (var client in clients.Values)
                    sb.AppendLine($"Client {client.Handle}: {client.Name}, net {(client.Net.HasValue ? client.Net.Value.ToString() : "-")}, {client.Received.Count} queued");
            }
            return sb.ToString();
        }

        private static int? GetIntValue(int type, byte handle, ushort parameter)
        {
            lock (locker)
            {
                switch (type)
                {
                    case GETHARDWAREPARAMETER:
                        var hw = hardware.FirstOrDefault(p => p.Handle == handle);
                        if (hw == null)
                            return null;
                        if (parameter == HWP_DEVICENUMBER)
                            return hw.DeviceNumber;
                        if (parameter == HWP_DEVICEID || parameter == HWP_HARDWARETYPE)
                            return hw.Handle;
                        if (hw.Counts.TryGetValue(parameter, out int count))
                            return count;
                        return parameter > 0 && parameter <= HWP_MAXIMUM && parameter != HWP_FIRMWAREVERSION && parameter != DEVICENAME ? 0 : (int?)null;
                    case GETNETPARAMETER:
                        if (!nets.TryGetValue(handle, out Net net))
                            return null;
                        return parameter == NETP_BAUDRATE ? net.BaudRate : parameter == NETP_HARDWARE ? net.Hardware : (int?)null;
                    case GETCLIENTPARAMETER:
                        if (!clients.TryGetValue(handle, out Client client))
                            return null;
                        return parameter == PARAMETER_NET ? (client.Net ?? 0) : parameter == PARAMETER_QUEUED ? client.Received.Count : (int?)null;
                    case GETDRIVERPARAMETER:
                        return parameter == PARAMETER_NET ? nets.Count : parameter == PARAMETER_QUEUED ? clients.Count : (int?)null;
                    default:
                        return null;
                }
            }
        }

        private static TCANTimestamp Now()
        {
            var micros = clock.Elapsed.Ticks / 10;
            var millis = micros / 1000;
            return new TCANTimestamp { millis = (uint)millis, millis_overflow = (ushort)(millis >> 32), micros = (ushort)(micros % 1000) };
        }
    }
}
