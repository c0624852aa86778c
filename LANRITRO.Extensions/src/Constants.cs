/*
 * Size constants for the built-in numeric types, with one nested static class per type so a value
 * reads as, for example, Constants.Int.HexSize. Each HexSize is its BitSize divided by four, the
 * number of hexadecimal digits needed to write every bit. The floating types also carry
 * MaxPrecision as a count of significant decimal digits.
 */
namespace LANRITRO.Extensions
{
    internal static class Constants
    {

        public static class Byte
        {

            public const int BitSize = 8;

            /// <summary>
            /// Eight bits make two 4-bit nibbles, so 255 is written as two digits, FF.
            /// </summary>
            public const int HexSize = 2;

        }

        public static class Decimal
        {

            public const int BitSize = 128;

            /// <summary>
            /// 128 bits at 4 bits per hex digit gives 32 digits, twice the Long value, because
            /// decimal spans 16 bytes.
            /// </summary>
            public const int HexSize = 32;

            public const int MaxPrecision = 28;

        }

        public static class Double
        {

            public const int BitSize = 64;

            public const int HexSize = 16;

            public const int MaxPrecision = 15;

        }

        public static class Float
        {

            public const int BitSize = 32;

            public const int HexSize = 8;

            public const int MaxPrecision = 7;

        }

        public static class Int
        {

            public const int BitSize = 32;

            public const int HexSize = 8;

        }

        public static class Long
        {

            public const int BitSize = 64;

            public const int HexSize = 16;

        }

        public static class SByte
        {

            public const int BitSize = 8;

            public const int HexSize = 2;

        }

        public static class Short
        {

            public const int BitSize = 16;

            public const int HexSize = 4;

        }

        public static class UInt
        {

            public const int BitSize = 32;

            public const int HexSize = 8;

        }

        public static class ULong
        {

            public const int BitSize = 64;

            public const int HexSize = 16;

        }

        public static class UShort
        {

            public const int BitSize = 16;

            public const int HexSize = 4;

        }

    }
}
