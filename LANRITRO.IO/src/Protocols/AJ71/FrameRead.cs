/*
 * Builds a read request through FrameReadWrite.GetBytes from command 1536, the header counter, the
 * address and the count of values to read. Get(List<byte>) parses those three fields back out and
 * rebuilds the frame, so Bytes is regenerated rather than kept from the input. Length stores the
 * requested count times four, not the count itself.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameRead : FrameReadWrite
    {
        public static readonly int MaxLength = 50;

        public static readonly int FrameLength = 26;

        /// <summary>
        /// Set to four times the requested count; the public setter can overwrite it without
        /// touching Bytes.
        /// </summary>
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
                // Four per requested value, the group size FrameAnswer decodes. For example,
                // length 10 gives Length 40. The int multiplication cannot overflow, because a
                // byte times 4 stays at most 1020.
                this.length = length * 4;
                base.Address = address;
                // Counter, byte count and address vary.
                base.Bytes = GetBytes(1536, headerCounter, address, length);
            }
        }

        public static FrameRead Get(byte headerCounter, ushort address, byte length)
        {
            return new FrameRead(headerCounter, address, length);
        }

        public static FrameRead Get(List<byte> bytes)
        {
            // Counter, count and address are read where GetBytes writes them.
            Parse(bytes, out byte headerCounter, out ushort address, out byte byteLength);
            return new FrameRead(headerCounter, address, byteLength);
        }

        public override string ToString()
        {
            return "Length: " + Length + "...";
        }
    }
}
