/*
 * Splits an int into its two 16-bit halves, signed or unsigned, by writing it into LocalHiLoCalc
 * and reading back the field at the matching offset. The same struct serves the long and short
 * extensions; each call builds a fresh value, so no state is shared.
 */
using System.Runtime.InteropServices;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// provides Extensions for int
    /// </summary>
    public static class IntegerExtensions
    {
        /// <returns>high short value</returns>
        public static short GetHighShort(this int value) => new LocalHiLoCalc(value).Short1;

        /// <returns>high ushort value</returns>
        [CLSCompliant(false)]
        public static ushort GetHighUShort(this int value) => new LocalHiLoCalc(value).UShort1;

        /// <returns>low short value</returns>
        public static short GetLowShort(this int value) => new LocalHiLoCalc(value).Short0;

        /// <returns>low ushort value</returns>
        [CLSCompliant(false)]
        public static ushort GetLowUShort(this int value) => new LocalHiLoCalc(value).UShort0;
    }

    /// <summary>
    /// Explicit layout puts every field at a fixed byte offset, so writing one field and reading
    /// another reinterprets the same bits. Offset 0 is the least significant part on little-endian
    /// hardware, where 0x12345678 gives Short0 0x5678 and Short1 0x1234.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct LocalHiLoCalc
    {
        [FieldOffset(0)] public long Long0;

        [FieldOffset(0)] public int Integer0;
        [FieldOffset(4)] public int Integer1;
        [FieldOffset(0)] public short Short0;
        [FieldOffset(2)] public short Short1;
        [FieldOffset(0)] public byte Byte0;
        [FieldOffset(1)] public byte Byte1;
        [FieldOffset(0)] public ulong ULong0;

        [FieldOffset(0)] public uint UInteger0;

        [FieldOffset(4)] public uint UInteger1;

        [FieldOffset(0)] public ushort UShort0;

        [FieldOffset(2)] public ushort UShort1;

        [FieldOffset(0)] public sbyte SByte0;

        [FieldOffset(1)] public sbyte SByte1;

        /// <summary>
        /// Chaining to this() zeroes all eight bytes first, so fields the constructor does not
        /// write, such as Integer1, read as 0.
        /// </summary>
        public LocalHiLoCalc(int value)
            : this()
        {
            Integer0 = value;
        }

        public LocalHiLoCalc(uint value)
            : this()
        {
            UInteger0 = value;
        }
        public LocalHiLoCalc(short value)
            : this()
        {
            Short0 = value;
        }

        public LocalHiLoCalc(ushort value)
            : this()
        {
            UShort0 = value;
        }

        public LocalHiLoCalc(long value)
            : this()
        {
            Long0 = value;
        }

        public LocalHiLoCalc(ulong value)
            : this()
        {
            ULong0 = value;
        }

        /// <summary>
        /// Puts lowByte at offset 0 and highByte at offset 1, so Short0 reads them back as one
        /// short; the byte swap passes them in reversed order.
        /// </summary>
        public LocalHiLoCalc(byte lowByte, byte highByte)
            : this()
        {
            Byte0 = lowByte;
            Byte1 = highByte;
        }
    }
}
