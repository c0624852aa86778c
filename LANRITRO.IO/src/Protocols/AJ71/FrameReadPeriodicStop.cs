/*
 * Builds a fixed 17-byte stop frame. The only varying byte is the header counter at index 3.
 */
using System.Collections.Generic;

namespace LANRITRO.IO.Protocols.AJ71
{
    public class FrameReadPeriodicStop : FrameBase
    {
        /// <summary>
        /// Matches the number of bytes the constructor writes.
        /// </summary>
        public static readonly int FrameLength = 17;

        public FrameReadPeriodicStop(byte headerCounter)
        {
            checked
            {
                base.Bytes = new List<byte>
                {
                    80,
                    0,
                    1,
                    headerCounter,
                    0,
                    1,
                    1,
                    251,
                    3,
                    0,
                    0,
                    0,
                    6,
                    0,
                    0,
                    128,
                    95
                };
            }
        }
    }
}
