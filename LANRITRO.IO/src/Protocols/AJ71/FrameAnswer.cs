/*
 * Decodes an answer frame whose bytes from index 7 on hold 16-bit values, four bytes per value,
 * each group decoded by ParseShort. Data is all-or-nothing: if any group contains a byte outside
 * ValidBytesForParseShort, the values already read are dropped and Data stays empty. Check tests
 * only the minimum length, so a frame that passes it can still yield an empty Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameAnswer : FrameBase
    {
        public static readonly int FrameLengthMin = 7;

        private readonly List<short> data;

        public List<short> Data => data;

        private FrameAnswer(List<byte> bytes)
        {
            base.Bytes = bytes;
            data = new List<short>();
            bool notHex = false;
            checked
            {
                // Reads whole groups only, and surplus bytes are ignored. With 14 bytes, i=7 reads
                // bytes 7..10, then i=11 stops because 15 > 14, so bytes 11..13 are never decoded.
                for (int i = 7; i + 4 <= bytes.Count; i += 4)
                {
                    List<byte> group = bytes.GetRange(i, 4);
                    if (group.Any((byte p) => !ValidBytesForParseShort.Contains(p)))
                    {
                        notHex = true;
                        break;
                    }
                    data.Add(ParseShort(group[0], group[1], group[2], group[3]).Value);
                }
                // Clears the values read before the bad group, so callers never see a partial
                // list.
                if (notHex)
                {
                    data.Clear();
                }
            }
        }

        public static FrameAnswer Get(List<byte> bytes)
        {
            return new FrameAnswer(bytes);
        }

        /// <summary>
        /// Long enough for the header; values that are not hex leave Data empty.
        /// </summary>
        public static bool Check(List<byte> bytes)
        {
            return bytes.Count >= FrameLengthMin;
        }

        /// <summary>
        /// Returns the values in Data order, separated by single spaces. An empty Data gives just
        /// "data: ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("data: ");
            checked
            {
                for (int i = 0; i < data.Count; i++)
                {
                    short item = data[i];
                    stringBuilder.Append(item.ToHexString());
                    if (i < data.Count - 1)
                    {
                        stringBuilder.Append(" ");
                    }
                }
                return stringBuilder.ToString();
            }
        }
    }
}
