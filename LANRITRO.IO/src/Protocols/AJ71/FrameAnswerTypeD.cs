/*
 * Decodes the text of an answer frame: after six header bytes, each pair of bytes goes through
 * ParseByte to give a character code, and the characters are appended in order. Check accepts a
 * frame only when everything after the header is an even number of bytes, all ASCII decimal
 * digits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameAnswerTypeD : FrameBase
    {
        private readonly string data;

        public string Data => data;

        private FrameAnswerTypeD(List<byte> bytes)
        {
            base.Bytes = bytes;
            string text = string.Empty;
            checked
            {
                // Stops before an unpaired last byte. With 11 bytes, pairs 6–7 and 8–9 are decoded
                // and byte 10 is ignored.
                for (int i = 6; i + 1 < bytes.Count; i += 2)
                {
                    int charCode = ParseByte(bytes[i], bytes[i + 1]).Value;
                    text += Convert.ToChar(charCode);
                }
                data = text;
            }
        }

        public static FrameAnswerTypeD Get(List<byte> bytes)
        {
            return new FrameAnswerTypeD(bytes);
        }

        /// <summary>
        /// After the 6 header bytes, pairs of decimal digits only.
        /// </summary>
        public static bool Check(List<byte> bytes)
        {
            // Exactly six bytes passes, and gives an empty Data.
            return bytes.Count >= 6 && (bytes.Count - 6) % 2 == 0 && bytes.Skip(6).All(p => p >= '0' && p <= '9');
        }

        public override string ToString()
        {
            return $"data: {data}";
        }
    }
}
