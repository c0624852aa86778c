using System.Collections.Generic;
using LANRITRO.Base;

namespace LANRITRO.IO.Protocols.AJ71
{
    /// <summary>
    /// Acknowledge frame: ACK and four raw bytes, the third of them (index 3) being the header
    /// counter.
    /// </summary>
    public class FrameAcknowledge : FrameBase
    {
        /// <summary>
        /// Not enforced by either constructor; the public constructor builds five bytes.
        /// </summary>
        public static readonly int FrameLength = 5;

        public FrameAcknowledge(byte byte1, byte byte2, byte headerCounter, byte byte4)
        {
            checked
            {
                base.Bytes = new List<byte>
                {
                    ASCII.ACK,
                    byte1,
                    byte2,
                    headerCounter,
                    byte4
                };
            }
        }

        private FrameAcknowledge(List<byte> bytes)
        {
            base.Bytes = bytes;
        }

        public static FrameAcknowledge Get(List<byte> bytes)
        {
            return new FrameAcknowledge(bytes);
        }
    }
}
