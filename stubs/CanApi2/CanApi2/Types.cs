// Stand-in for the PEAK CAN driver API (CanApi2): the value types of the driver interface, written
// from the calls in LANRITRO.IO. See CanApiAPI.cs for the adapter stand-in itself.
using System;
using System.Collections.Generic;

namespace CanApi2
{
    /// <summary>
    /// Result code of a driver call. A struct, not an enum: callers compare it, cast it to uint and
    /// iterate the bus-off group as uints.
    /// </summary>
    public struct TPCANStatus : IEquatable<TPCANStatus>
    {
        private readonly uint value;

        private TPCANStatus(uint value) => this.value = value;

        public static readonly TPCANStatus PCAN_ERROR_OK = new TPCANStatus(0x0000);
        public static readonly TPCANStatus PCAN_ERROR_XMTFULL = new TPCANStatus(0x0001);
        public static readonly TPCANStatus PCAN_ERROR_BUSLIGHT = new TPCANStatus(0x0004);
        public static readonly TPCANStatus PCAN_ERROR_BUSHEAVY = new TPCANStatus(0x0008);
        public static readonly TPCANStatus PCAN_ERROR_BUSOFF = new TPCANStatus(0x0010);
        public static readonly TPCANStatus PCAN_ERROR_QRCVEMPTY = new TPCANStatus(0x0020);
        public static readonly TPCANStatus PCAN_ERROR_ILLHW = new TPCANStatus(0x1400);
        public static readonly TPCANStatus PCAN_ERROR_ILLNET = new TPCANStatus(0x1800);
        public static readonly TPCANStatus PCAN_ERROR_ILLCLIENT = new TPCANStatus(0x1C00);
        public static readonly TPCANStatus PCAN_ERROR_ILLPARAMTYPE = new TPCANStatus(0x4000);
        public static readonly TPCANStatus PCAN_ERROR_ILLPARAMVAL = new TPCANStatus(0x8000);

        /// <summary>
        /// The bus states that take the node off the bus, as plain bit masks.
        /// </summary>
        public static readonly uint[] ALL_BUSOFF_ERRORS = { PCAN_ERROR_BUSHEAVY.value | PCAN_ERROR_BUSOFF.value, PCAN_ERROR_BUSOFF.value };

        public static explicit operator uint(TPCANStatus status) => status.value;

        public static bool operator ==(TPCANStatus a, TPCANStatus b) => a.value == b.value;

        public static bool operator !=(TPCANStatus a, TPCANStatus b) => a.value != b.value;

        public bool Equals(TPCANStatus other) => value == other.value;

        public override bool Equals(object obj) => obj is TPCANStatus other && Equals(other);

        public override int GetHashCode() => (int)value;

        public override string ToString() => names.TryGetValue(value, out string name) ? name : $"0x{value:X4}";

        private static readonly Dictionary<uint, string> names = new Dictionary<uint, string>
        {
            { 0x0000, nameof(PCAN_ERROR_OK) }, { 0x0001, nameof(PCAN_ERROR_XMTFULL) }, { 0x0004, nameof(PCAN_ERROR_BUSLIGHT) },
            { 0x0008, nameof(PCAN_ERROR_BUSHEAVY) }, { 0x0010, nameof(PCAN_ERROR_BUSOFF) }, { 0x0020, nameof(PCAN_ERROR_QRCVEMPTY) },
            { 0x1400, nameof(PCAN_ERROR_ILLHW) }, { 0x1800, nameof(PCAN_ERROR_ILLNET) }, { 0x1C00, nameof(PCAN_ERROR_ILLCLIENT) },
            { 0x4000, nameof(PCAN_ERROR_ILLPARAMTYPE) }, { 0x8000, nameof(PCAN_ERROR_ILLPARAMVAL) },
        };
    }

    /// <summary>
    /// Kind of a CAN message, and the error bits of an error frame.
    /// </summary>
    [Flags]
    public enum TPCANMessageType : ushort
    {
        PCAN_MESSAGE_STANDARD = 0x00,
        PCAN_MESSAGE_RTR = 0x01,
        PCAN_MESSAGE_EXTENDED = 0x02,
        PCAN_MESSAGE_ERRFRAME = 0x04,
        PCAN_MESSAGE_STATUS = 0x08,
        PCAN_MESSAGE_ERRSTUFF = 0x20,
        PCAN_MESSAGE_ERRBIT = 0x40,
        PCAN_MESSAGE_ERRFORM = 0x80,
        PCAN_MESSAGE_ERRBUSHEAVY = 0x100,
    }

    public class TCANMsg
    {
        public uint ID { get; set; }
        public TPCANMessageType MsgType { get; set; }
        public byte Len { get; set; }
        public byte[] Data { get; set; } = new byte[8];
    }

    public class TCANTimestamp
    {
        public uint millis { get; set; }
        public ushort millis_overflow { get; set; }
        public ushort micros { get; set; }
    }

    /// <summary>
    /// A message as a client reads it: the message, the net it came from (Mdsi) and its time.
    /// </summary>
    public class TCANRcvMsg
    {
        public byte Mdsi { get; set; }
        public TCANMsg CANMsg { get; set; } = new TCANMsg();
        public TCANTimestamp Timestamp { get; set; } = new TCANTimestamp();
    }

    /// <summary>
    /// One parameter request: the driver writes Value in place.
    /// </summary>
    public class TCANParameter
    {
        public int Type { get; set; }
        public byte Handle { get; set; }
        public ushort Parameter { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// The nets the driver holds, each with its handle and name.
    /// </summary>
    public class TCANLineInfo
    {
        public List<Line> Value { get; } = new List<Line>();

        public class Line
        {
            public byte LineHandle { get; set; }
            public string LineName { get; set; }
        }
    }

    public class Pair<T1, T2>
    {
        public T1 First { get; set; }
        public T2 Second { get; set; }

        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }
}
