/*
 * Abstract base for AJ71 frames, keeping a frame's bytes in a list that derived types fill through
 * the protected Bytes setter. HeaderCounter reads one byte at a fixed index of that list, and
 * ToString renders the list as space-separated hex. Static helpers turn two ASCII characters into
 * a decimal byte and four into a hex value, returning null instead of throwing when the text does
 * not parse, so callers can check a field before using it.
 */
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using log4net;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LANRITRO.IO.Protocols.AJ71
{
    /// <summary>
    /// Common frame storage plus ASCII parsing helpers shared by the frame types.
    /// </summary>
    public abstract class FrameBase : IFrame
    {
        /// <summary>
        /// Static, so one logger is shared by every frame type derived from this base.
        /// </summary>
        protected static ILog Log;

        /// <summary>
        /// Zero-based, so HeaderCounter reads the fourth byte of the frame.
        /// </summary>
        public static readonly int IndexByteHeaderCounter = 3;

        /// <summary>
        /// Hex digits in both cases, matching what NumberStyles.HexNumber accepts in ParseShort.
        /// </summary>
        public static readonly byte[] ValidBytesForParseShort = new byte[22]
        {
            ASCII.Number0,
            ASCII.Number1,
            ASCII.Number2,
            ASCII.Number3,
            ASCII.Number4,
            ASCII.Number5,
            ASCII.Number6,
            ASCII.Number7,
            ASCII.Number8,
            ASCII.Number9,
            ASCII.A,
            ASCII.B,
            ASCII.C,
            ASCII.D,
            ASCII.E,
            ASCII.F,
            ASCII.LowerA,
            ASCII.LowerB,
            ASCII.LowerC,
            ASCII.LowerD,
            ASCII.LowerE,
            ASCII.LowerF
        };

        private List<byte> bytes;

        /// <summary>
        /// Read from the list on each call, so it follows any later change to Bytes.
        /// </summary>
        public byte HeaderCounter
        {
            get
            {
                checked
                {
                    // Throws if the frame has fewer than four bytes.
                    return bytes[IndexByteHeaderCounter];
                }
            }
        }

        public List<byte> Bytes
        {
            get
            {
                return bytes;
            }
            protected set
            {
                bytes = value;
            }
        }

        /// <summary>
        /// Two ASCII decimal digits to a byte, e.g. "12" gives 12; returns null for non-digits.
        /// </summary>
        protected static byte? ParseLength(IList<byte> bytes, int indexByteLength0, int indexByteLength1)
        {
            // The two indexes need not be adjacent, and the first gives the tens digit: bytes '0'
            // and '7' make "07", which parses to 7.
            byte digit0 = bytes[indexByteLength0];
            byte digit1 = bytes[indexByteLength1];
            string digits = Encoding.ASCII.GetString(new byte[2]
            {
                digit0,
                digit1
            });
            if (byte.TryParse(digits, out byte result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// This is the same decimal parse as ParseLength, but on two bytes passed directly. "99" is
        /// the largest result, and a byte above 0x7F decodes to '?' and so fails.
        /// </summary>
        protected static byte? ParseByte(byte b0, byte b1)
        {
            byte[] bytes = new byte[2]
            {
                b0,
                b1
            };
            string digits = Encoding.ASCII.GetString(bytes);
            if (byte.TryParse(digits, out byte result))
            {
                return result;
            }
            return null;
        }

        protected static ushort? ParseUShort(byte b0, byte b1, byte b2, byte b3)
        {
            byte[] bytes = new byte[4]
            {
                b0,
                b1,
                b2,
                b3
            };
            // Read as hex without sign, so "00FF" gives 255 and "FFFF" gives 65535, where
            // ParseShort would give -1.
            string hexDigits = Encoding.ASCII.GetString(bytes);
            if (ushort.TryParse(hexDigits, System.Globalization.NumberStyles.HexNumber, null, out ushort result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Four ASCII hex digits to a signed short: "7FFF" gives 32767 and "FFFF" gives -1 through
        /// two's complement.
        /// </summary>
        public static short? ParseShort(byte b0, byte b1, byte b2, byte b3)
        {
            byte[] bytes = new byte[4]
            {
                b0,
                b1,
                b2,
                b3
            };
            string hexDigits = Encoding.ASCII.GetString(bytes);
            // HexNumber reads the digits as a raw 16-bit pattern, so "8000" comes out as -32768.
            if (short.TryParse(hexDigits, System.Globalization.NumberStyles.HexNumber, null, out short result))
            {
                return result;
            }
            return null;
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            checked
            {
                // An empty list gives an empty string.
                for (int i = 0; i < bytes.Count; i++)
                {
                    byte b = bytes[i];
                    stringBuilder.Append(b.ToHexString());
                    // The space goes only between bytes, so three bytes give two spaces and none
                    // at the end.
                    if (i < bytes.Count - 1)
                    {
                        stringBuilder.Append(" ");
                    }
                }
                return stringBuilder.ToString();
            }
        }
    }
}
