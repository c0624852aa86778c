using System;
using System.Collections.Generic;

namespace LANRITRO.IO.Protocols.AJ71
{
    /// <summary>
    /// Answer carrying text: each character is two ASCII decimal digits starting at byte 6.
    /// </summary>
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
                for (int i = 6; i + 1 < bytes.Count; i += 2)
                {
                    // byte.TryParse reads the pair as decimal, so "65" yields 'A'; a non-numeric
                    // pair makes Value throw.
                    int num = ParseByte(bytes[i], bytes[i + 1]).Value;
                    text += Convert.ToChar(num);
                }
                data = text;
            }
        }

        public static FrameAnswerTypeD Get(List<byte> bytes)
        {
            return new FrameAnswerTypeD(bytes);
        }

        public static bool Check(List<byte> bytes)
        {
            return true;
        }

        public override string ToString()
        {
            return $"data: {data}";
        }
    }
}
