using System;
using System.Collections.Generic;
using System.Text;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameRead : FrameReadWrite
    {
        public static readonly int MaxLength = 50;

        public static readonly int FrameLength = 17;

        private int length;

        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        private FrameRead(byte headerCounter, ushort address, byte length)
        {
            checked
            {
                // Length is kept in hex characters: four per requested value, e.g. 5 values give
                // 20.
                this.length = length * 4;
                Encoding aSCII = Encoding.ASCII;
                // The length argument is not written into the frame bytes; only counter and
                // address vary.
                string s = 1536.ToString("X4") + headerCounter.ToString("X2") + "0101FB0300000004" + address.ToString("X4");
                byte[] bytes = aSCII.GetBytes(s.ToUpper());
                base.Bytes = new List<byte>(bytes);
            }
        }

        public static FrameRead Get(byte headerCounter, ushort address, byte length)
        {
            return new FrameRead(headerCounter, address, length);
        }

        public static FrameRead Get(List<byte> bytes)
        {
            byte? num = ParseByte(bytes[9], bytes[10]);
            // The parsed count is halved unless it is 1, e.g. 8 gives 4; the wire count appears to
            // be in bytes rather than words.
            byte byteLength = ((num.Value != 1) ? ((byte)(num.Value >> 1)) : (byte)1);
            byte? num2 = ParseByte(bytes[3], bytes[4]);
            ushort? num3 = ParseUShort(bytes[11], bytes[12], bytes[13], bytes[14]);
            return new FrameRead(num2.Value, num3.Value, byteLength);
        }

        public override string ToString()
        {
            return "Length: " + Length + "...";
        }
    }
}
