/*
 * Reinterprets the same 16 bytes as different numeric types, so a value written through one field
 * can be read back through another, split into halves, or built from two halves. Each constructor
 * first zeroes the struct and then writes one value or a low and high pair. Callers then read the
 * piece they need from the field that overlays it. Offset 0 holds the least-significant bytes only
 * on little-endian hardware, which is where the high and low names match the bits.
 */
using System.Runtime.InteropServices;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// Explicit layout places each field at its stated byte offset, so fields with the same offset
    /// overlay one another; Decimal0 and Double1 both end at byte 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct LocalHiLoCalc {

        /// <summary>
        /// The byte views cover only the first 8 bytes; after Integer0 is set to 0x1234, Byte0
        /// reads 0x34 and Byte1 reads 0x12 on little-endian hardware.
        /// </summary>
        [FieldOffset( 0)] public readonly byte Byte0;
        [FieldOffset( 1)] public readonly byte Byte1;
        [FieldOffset( 2)] public readonly byte Byte2;
        [FieldOffset( 3)] public readonly byte Byte3;

        [FieldOffset( 4)] public readonly byte Byte4;
        [FieldOffset( 5)] public readonly byte Byte5;
        [FieldOffset( 6)] public readonly byte Byte6;
        [FieldOffset( 7)] public readonly byte Byte7;

        [FieldOffset( 0)] public readonly decimal Decimal0;
        
        [FieldOffset( 0)] public readonly double Double0;
        [FieldOffset( 8)] public readonly double Double1;

        [FieldOffset( 0)] public readonly float Float0;
        [FieldOffset( 4)] public readonly float Float1;

        [FieldOffset( 0)] public readonly int Integer0;
        [FieldOffset( 4)] public readonly int Integer1;

        [FieldOffset( 0)] public readonly long Long0;

        /// <summary>
        /// Signed views share bits with the unsigned fields at the same offset, so a byte of 0xFF
        /// reads as SByte -1.
        /// </summary>
        [FieldOffset( 0)] public readonly sbyte SByte0;
        [FieldOffset( 1)] public readonly sbyte SByte1;
        [FieldOffset( 2)] public readonly sbyte SByte2;
        [FieldOffset( 3)] public readonly sbyte SByte3;
        
        [FieldOffset( 4)] public readonly sbyte SByte4;
        [FieldOffset( 5)] public readonly sbyte SByte5;
        [FieldOffset( 6)] public readonly sbyte SByte6;
        [FieldOffset( 7)] public readonly sbyte SByte7;

        [FieldOffset( 0)] public readonly short Short0;
        [FieldOffset( 2)] public readonly short Short1;
        [FieldOffset( 4)] public readonly short Short2;
        [FieldOffset( 6)] public readonly short Short3;

        [FieldOffset( 0)] public readonly uint UInteger0;
        [FieldOffset( 4)] public readonly uint UInteger1;

        [FieldOffset( 0)] public readonly ulong ULong0;

        [FieldOffset( 0)] public readonly ushort UShort0;
        [FieldOffset( 2)] public readonly ushort UShort1;
        [FieldOffset( 4)] public readonly ushort UShort2;
        [FieldOffset( 6)] public readonly ushort UShort3;


        /// <summary>
        /// Chaining to this() zeroes all 16 bytes, so every field is definitely assigned and
        /// anything not written reads as zero; passing high 0x12 and low 0x34 makes UShort0 read
        /// 0x1234.
        /// </summary>
        public LocalHiLoCalc( byte high, byte low ) : this() {
            Byte0 = low;
            Byte1 = high;
        }

        /// <summary>
        /// Fills all 16 bytes, so the other views expose the decimal's internal bits, not a numeric
        /// conversion.
        /// </summary>
        public LocalHiLoCalc( decimal value ) : this() {
            Decimal0 = value;
        }

        public LocalHiLoCalc( double high, double low ) : this() {
            Double0 = low;
            Double1 = high;
        }

        public LocalHiLoCalc( float high, float low ) : this() {
            Float0 = low;
            Float1 = high;
        }

        /// <summary>
        /// A ushort argument resolves to this overload by implicit widening to int, so its two
        /// bytes land at offsets 0 and 1 and bytes 2 and 3 read zero.
        /// </summary>
        public LocalHiLoCalc( int value ) : this() {
            Integer0 = value;
        }

        public LocalHiLoCalc( int high, int low ) : this() {
            Integer0 = low;
            Integer1 = high;
        }

        public LocalHiLoCalc( long value ) : this() {
            Long0 = value;
        }

        public LocalHiLoCalc( sbyte high, sbyte low ) : this() {
            SByte0 = low;
            SByte1 = high;
        }

        public LocalHiLoCalc( short high, short low ) : this() {
            Short0 = low;
            Short1 = high;
        }

        /// <summary>
        /// For 0xFFFF0000, UShort1 reads 0xFFFF, Short1 reads -1 and UShort0 reads 0.
        /// </summary>
        public LocalHiLoCalc( uint value ) : this() {
            UInteger0 = value;
        }

        public LocalHiLoCalc( uint high, uint low ) : this() {
            UInteger0 = low;
            UInteger1 = high;
        }

        public LocalHiLoCalc( ulong value ) : this() {
            ULong0 = value;
        }

        public LocalHiLoCalc( ushort high, ushort low ) : this() {
            UShort0 = low;
            UShort1 = high;
        }

    }
}
