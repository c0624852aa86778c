/*
 * Represents the answer to a periodic read, either parsed from received bytes or built from a
 * speed and a list of values. Parsing walks four-byte ASCII hex groups from offset 8 into Data
 * through FrameBase.ParseShort, and Check tests the same layout beforehand, but Get does not call
 * it. Speed reads byte 4 of Bytes in both cases. The class implements IFrame directly instead of
 * deriving from FrameBase, so it holds its own byte list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using log4net;

namespace LANRITRO.IO.Protocols.AJ71
{
    public sealed class FrameReadPeriodicAnswer : IFrame
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FrameReadPeriodicAnswer));

        /// <summary>
        /// Values start at this offset.
        /// </summary>
        public static int FrameLengthMin = 8;

        /// <summary>
        /// Speed reads Bytes at this index and the speed-only constructor writes there, so it must
        /// stay below FrameLengthMin or that constructor throws.
        /// </summary>
        public static int SpeedByteIndex = 4;

        private readonly List<short> data;

        private List<byte> bytes;

        public List<short> Data => data;

        public List<byte> Bytes
        {
            get
            {
                return bytes;
            }
            // Replacing Bytes changes Speed but not Data, which is filled only once, in Get.
            internal set
            {
                bytes = value;
            }
        }

        public byte Speed
        {
            get
            {
                checked
                {
                    // Throws ArgumentOutOfRangeException when Bytes holds fewer than five bytes.
                    return bytes[SpeedByteIndex];
                }
            }
        }

        /// <summary>
        /// The speed argument is stored in a header-sized Bytes list so Speed can be read for frames
        /// built this way.
        /// </summary>
        private FrameReadPeriodicAnswer(byte speed, List<short> data)
        {
            // The caller's list is kept by reference, so later changes to it show through Data.
            this.data = data;
            bytes = new List<byte>(new byte[FrameLengthMin]);
            bytes[SpeedByteIndex] = speed;
        }

        private FrameReadPeriodicAnswer(List<byte> bytes)
        {
            this.bytes = bytes;
            data = new List<short>();
        }

        public static FrameReadPeriodicAnswer Get(List<byte> bytes)
        {
            FrameReadPeriodicAnswer frameReadPeriodicAnswer = new FrameReadPeriodicAnswer(bytes);
            // Any non-hex group makes Value throw, unlike FrameAnswer which clears its data.
            for (int i = FrameLengthMin; i + 4 <= bytes.Count; i += 4)
            {
                List<byte> group = frameReadPeriodicAnswer.bytes.GetRange(i, 4);
                frameReadPeriodicAnswer.data.Add(FrameBase.ParseShort(group[0], group[1], group[2], group[3]).Value);
            }
            return frameReadPeriodicAnswer;
        }

        /// <summary>
        /// After the 8 header bytes, groups of four hex digits only.
        /// </summary>
        public static bool Check(List<byte> bytes)
        {
            return bytes.Count >= FrameLengthMin && (bytes.Count - FrameLengthMin) % 4 == 0 && bytes.Skip(FrameLengthMin).All(p => FrameBase.ValidBytesForParseShort.Contains(p));
        }

        public static FrameReadPeriodicAnswer Get(byte speed, List<short> data)
        {
            return new FrameReadPeriodicAnswer(speed, data);
        }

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
