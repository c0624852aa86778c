// Stand-in for an IO-Link device (see README "Stand-ins"): its identity, the ISDU parameters it
// holds by index and subindex (strings, integers and byte records, big-endian as IO-Link sends
// them), its direct parameter page, its events, its presence, and a firmware update that reports
// its progress. The system command 130 (index 2) restores the factory parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LANRITRO.IOLink.Tool.Hardware.Interface;

namespace IOLinkDevice
{
    public class Device : IDevice
    {
        private const ushort SystemCommandIndex = 2;
        private const byte RestoreFactorySettings = 130;
        private const int FirmwareSegmentSize = 232;

        private readonly Dictionary<(ushort Index, ushort Subindex), byte[]> factoryParameters;
        private Dictionary<(ushort Index, ushort Subindex), byte[]> parameters;
        private readonly byte[] page = new byte[32];
        private byte[] firmware;

        public Device(int vendorId, int deviceId)
        {
            VendorID = vendorId;
            DeviceID = deviceId;
            RevisionID = 0x11;
            page[4] = (byte)RevisionID;
            page[7] = (byte)(vendorId >> 8);
            page[8] = (byte)vendorId;
            page[9] = (byte)(deviceId >> 16);
            page[10] = (byte)(deviceId >> 8);
            page[11] = (byte)deviceId;
            factoryParameters = new()
            {
                [(0x10, 0)] = Encoding.UTF8.GetBytes("LANRITRO"),
                [(0x12, 0)] = Encoding.UTF8.GetBytes("TestDevice"),
                [(0x13, 0)] = Encoding.UTF8.GetBytes("TD-1"),
                [(0x15, 0)] = Encoding.UTF8.GetBytes("0000001"),
                [(0x17, 0)] = Encoding.UTF8.GetBytes("1.0"),
                [(0x24, 0)] = new byte[] { 0 },
                [(0x40, 0)] = new byte[] { 0, 100 },
                [(0x41, 0)] = new byte[] { 0, 0 }
            };
            parameters = new(factoryParameters);
        }

        public IDevice.DevState DeviceState { get; set; } = IDevice.DevState.Operate;
        public int PDInBits { get; set; } = 16;
        public int PDOutBits { get; set; }
        public bool SIOSupport { get; set; } = true;
        public double MinCycleTime { get; set; } = 2.3;
        public MSequence.Type PreoperateMSequenceType { get; set; } = MSequence.Type.Type_1;
        public int PreoperateMSequenceOctets { get; set; } = 2;
        public MSequence.Type OperateMSequenceType { get; set; } = MSequence.Type.Type_2;
        public int OperateMSequenceOctets { get; set; } = 1;
        public bool ISDUEnabled { get; set; } = true;
        public int RevisionID { get; set; }
        public int VendorID { get; set; }
        public int DeviceID { get; set; }
        public bool EventFlag { get; set; }
        public List<IOLinkEvent> ActiveEvents { get; set; } = new();
        public bool PDInValid { get; set; } = true;
        public bool IsOpen { get; set; }
        public bool SupportsFirmwareUpdate => true;

        /// <summary>Whether the device is plugged in; a device taken away answers nothing.</summary>
        public bool IsPresent { get; set; } = true;

        public void Open() => IsOpen = IsPresent;

        public void Close() => IsOpen = false;

        public int ReadParam(int address)
        {
            CheckReachable();
            return page[address];
        }

        public bool WriteParam(int address, byte data)
        {
            CheckReachable();
            page[address] = data;
            return true;
        }

        /// <summary>A parameter the device does not hold answers with an ISDU error.</summary>
        public T ReadISDUParam<T>(ushort index, ushort subindex)
        {
            CheckReachable();
            if (!parameters.TryGetValue((index, subindex), out var data))
                throw new InvalidOperationException($"ISDU error: index {index} subindex {subindex} not available");
            if (typeof(T) == typeof(string))
                return (T)(object)Encoding.UTF8.GetString(data).TrimEnd('\0');
            if (typeof(T) == typeof(byte[]))
                return (T)(object)data.ToArray();
            ulong raw = data.Aggregate(0UL, (value, b) => value << 8 | b);
            int unused = 64 - 8 * data.Length;
            object value = typeof(T) == typeof(long) || typeof(T) == typeof(int) || typeof(T) == typeof(short) || typeof(T) == typeof(sbyte)
                ? (long)(raw << unused) >> unused
                : raw;
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>Integers are kept in dataLength bytes, or in the size of their type when it is 0.</summary>
        public void WriteISDUParam<T>(ushort index, ushort subindex, T data, int dataLength = 0, bool checkOnRequestIdle = true)
        {
            CheckReachable();
            byte[] bytes = data switch
            {
                string text => Encoding.UTF8.GetBytes(text),
                byte[] record => record.ToArray(),
                _ => BigEndian(data is long or int or short or sbyte ? unchecked((ulong)Convert.ToInt64(data)) : Convert.ToUInt64(data),
                               dataLength > 0 ? dataLength : System.Runtime.InteropServices.Marshal.SizeOf<T>())
            };
            // Writing index 2 stores nothing. In this stub only a one-byte 130 acts, putting back
            // a fresh copy of the factory parameters; any other system command is accepted and
            // ignored, while a real IO-Link device carries it out or answers with an ISDU error.
            if (index == SystemCommandIndex)
            {
                if (bytes.SequenceEqual(new[] { RestoreFactorySettings }))
                    parameters = new(factoryParameters);
                return;
            }
            parameters[(index, subindex)] = bytes;
        }

        /// <summary>
        /// Takes the image in segments; the image it already runs is not taken again unless forced.
        /// </summary>
        public void UpdateFirmware(string iolfwPath, IDevice.ReportProgressCallback progressCallback = null, bool forceUpdate = false)
        {
            CheckReachable();
            byte[] image = File.ReadAllBytes(iolfwPath);
            if (image.Length == 0)
                throw new InvalidDataException($"{iolfwPath} holds no firmware.");
            if (!forceUpdate && firmware != null && image.SequenceEqual(firmware))
            {
                progressCallback?.Invoke(100, IDevice.UpdateFirmwareEvent.AlreadyUpToDate);
                return;
            }
            // This stub sends no data. It only reports the share of the image that would have gone
            // out before each 232-byte segment, then 100. For a 500-byte image the calls are 0, 46
            // (232*100/500), 92 (464*100/500) and then 100.
            for (int sent = 0; sent < image.Length; sent += FirmwareSegmentSize)
                progressCallback?.Invoke(sent * 100 / image.Length);
            firmware = image;
            progressCallback?.Invoke(100);
        }

        private void CheckReachable()
        {
            if (!IsPresent || !IsOpen)
                throw new IOException($"IO-Link device {VendorID}/{DeviceID} does not answer.");
        }

        private static byte[] BigEndian(ulong value, int length) =>
            Enumerable.Range(0, length).Select(i => (byte)(value >> 8 * (length - 1 - i))).ToArray();
    }
}
