/*
 * Wraps bytes that were not turned into any frame. The constructor copies the sequence into its
 * own list with ToList, so later changes to the source do not show here. ToString lists each byte
 * as "0x" plus two uppercase hex digits, separated by spaces; an empty list gives an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameBytesNotProcessed : IFrame
    {
        private readonly List<byte> bytes;

        public List<byte> Bytes => bytes;

        private FrameBytesNotProcessed(IEnumerable<byte> bytes)
        {
            this.bytes = bytes.ToList();
        }

        public static FrameBytesNotProcessed Get(IEnumerable<byte> bytes)
        {
            return new FrameBytesNotProcessed(bytes);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            checked
            {
                for (int i = 0; i < bytes.Count; i++)
                {
                    byte b = bytes[i];
                    stringBuilder.Append("0x" + b.ToString("X2"));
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
