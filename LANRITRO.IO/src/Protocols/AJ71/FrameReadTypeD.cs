namespace LANRITRO.IO.Protocols.AJ71
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Base;
    using Base.ExtensionMethods;

    /// <summary>
    /// The frame response for read device for type D.
    /// </summary>
    public sealed class FrameReadTypeD : FrameReadWrite
    {
        /// <summary>
	    /// The frame of read response type D.
	    /// </summary>
        public static readonly int FrameLength = 26;

	    /// <summary>
	    /// Backing field for the frame length, kept separate from the hidden base Length.
	    /// </summary>
	    private int length;

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        public new int Length
        {
            // This Length is declared with new, so it hides the base member: a caller holding a
            // FrameReadWrite reference reads the base Length, not this one.
            get
            {
                return length;
            }

            set
            {
                length = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameReadTypeD"/> class.
        /// </summary>
        /// <param name="headerCounter">
        /// The header counter.
        /// </param>
        /// <param name="address">
        /// The address.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        private FrameReadTypeD(byte headerCounter, ushort address, byte length)
          : base()
        {
            // Laid out as the read frame, under its own code: two characters per value read.
            this.length = length * 2;
            Address = address;
            Bytes = GetBytes(1792, headerCounter, address, length);
        }
        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="headerCounter">The header counter.</param>
        /// <param name="address">The address.</param>
        /// <returns>The <see cref="FrameReadTypeD"/>.</returns>
        /// <param name="length"></param>
        public static FrameReadTypeD Get(byte headerCounter, ushort address, byte length)
        {
            return new FrameReadTypeD(headerCounter, address, length);
        }
        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The <see cref="FrameReadTypeD"/>.</returns>
        public static FrameReadTypeD Get(List<byte> bytes)
        {
            Parse(bytes, out byte headerCounter, out ushort address, out byte length);
            return new FrameReadTypeD(headerCounter, address, length);
        }
        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return base.ToString() + ", Length: " + Length;
        }
    }
    /// <summary>
    /// The mc read write frame.
    /// </summary>
    public abstract class FrameReadWrite : FrameBase
    {
        /// <summary>
        /// Gets the address.
        /// </summary>
        public ushort Address
        {
            // Address is a ushort, so any device address handled by these frames is limited to 0
            // through 65535.
            get;
            protected set;
        }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return "Address: " + Address.ToHexString();
        }

        /// <summary>
        /// The layout of the read requests, in ASCII: code (4 hex digits), header counter (2),
        /// "0101FB03000000", count of bytes to read (2, two per value) and address (4).
        /// </summary>
        protected static List<byte> GetBytes(int code, byte headerCounter, ushort address, byte length)
        {
            string s = code.ToString("X4") + headerCounter.ToString("X2") + "0101FB03000000" + checked(length * 2).ToString("X2") + address.ToString("X4");
            return new List<byte>(Encoding.ASCII.GetBytes(s));
        }

        /// <summary>
        /// Reads a read request back: the byte count is halved to values, unless it is 1.
        /// </summary>
        protected static void Parse(List<byte> bytes, out byte headerCounter, out ushort address, out byte length)
        {
            ushort count = ParseUShort(ASCII.Number0, ASCII.Number0, bytes[20], bytes[21]).Value;
            length = (count != 1) ? (byte)(count >> 1) : (byte)1;
            headerCounter = (byte)ParseUShort(ASCII.Number0, ASCII.Number0, bytes[4], bytes[5]).Value;
            address = ParseUShort(bytes[22], bytes[23], bytes[24], bytes[25]).Value;
        }
    }
    /// <summary>
    /// The frame response for read device.
    /// </summary>
    public sealed class FrameWrite : FrameReadWrite
    {
        /// <summary>
        /// The index of the first length byte.
        /// </summary>
        public static readonly int IndexByteLength0 = 13;

        /// <summary>
        /// The ByteLength1.
        /// </summary>
        public static readonly int IndexByteLength1 = 14;

        /// <summary>
        /// Gets FrameLengthMin.
        /// </summary>
        public static readonly int FrameLengthMin = 21;

	    /// <summary>
	    /// Readonly, so the list reference is fixed once the private constructor has run; the
	    /// list's contents are not protected by this.
	    /// </summary>
	    private readonly List<short> data;
	    /// <summary>
	    /// Readonly, so the length cannot change after construction.
	    /// </summary>
	    private readonly int length;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameWrite"/> class.
        /// </summary>
        /// <param name="headerCounter">
        /// The header counter.
        /// </param>
        /// <param name="address">
        /// The address.
        /// </param>
        /// <param name="values">
        /// The values.
        /// </param>
        private FrameWrite(byte headerCounter, ushort address, List<short> values)
          : base()
        {
            // In ASCII: code 1400 (4), header counter (2 hex digits), "0101FB1", count of values
            // (2 decimal digits, at IndexByteLength0), address (4 hex digits), then each value (4
            // hex digits).
            Address = address;
            data = values;
            length = values.Count;
            var s = new StringBuilder(5120.ToString("X4") + headerCounter.ToString("X2") + "0101FB1" + values.Count.ToString("D2") + address.ToString("X4"));
            values.ForEach(p => s.Append(p.ToString("X4")));
            Bytes = new List<byte>(Encoding.ASCII.GetBytes(s.ToString()));
        }

        /// <summary>
        /// Gets data.
        /// </summary>
        public List<short> Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        public new int Length
        {
            // Declared with new like the read frame's Length, so which Length a caller sees
            // depends on the static type of its reference.
            get
            {
                return length;
            }
        }
        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="headerCounter">The header counter.</param>
        /// <param name="address">The address.</param>
        /// <param name="values">The values.</param>
        /// <returns>The <see cref="FrameWrite"/>.</returns>
        public static FrameWrite Get(byte headerCounter, ushort address, List<short> values)
        {
            return new FrameWrite(headerCounter, address, values);
        }

        /// <summary>
        /// The parse length.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The length as <see cref="byte"/>, or null.</returns>
        public static byte? ParseLength(IList<byte> bytes)
        {
            // The nullable result lets a caller tell that no length could be read from the bytes
            // apart from a real length value.
            return FrameBase.ParseLength(bytes, IndexByteLength0, IndexByteLength1);
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The <see cref="FrameWrite"/>.</returns>
        public static FrameWrite Get(List<byte> bytes)
         {
            var count = ParseLength(bytes).Value;
            var values = new List<short>();
            for (int i = 0; i < count; i++)
                values.Add(ParseShort(bytes[19 + 4 * i], bytes[20 + 4 * i], bytes[21 + 4 * i], bytes[22 + 4 * i]).Value);
            var headerCounter = (byte)ParseUShort(ASCII.Number0, ASCII.Number0, bytes[4], bytes[5]).Value;
            return new FrameWrite(headerCounter, ParseUShort(bytes[15], bytes[16], bytes[17], bytes[18]).Value, values);
        }

        /// <summary>
        /// The calculate frame length.
        /// </summary>
        /// <param name="addressesCount">
        /// The data length.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public static int CalculateFrameLength(int addressesCount)
        {
            // Takes the count of addresses, not a byte count, and turns it into a frame length in
            // bytes: 19 before the values, 4 per value, 2 of the check sum.
            return 19 + addressesCount * 4 + 2;
        }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return base.ToString() + ", Length: " + Length + ", Data: " + data.ToHexString();
        }
    }
    /// <summary>
    /// The MC protocol base frame event argument.
    /// On the line: a request is ENQ, the frame's ASCII bytes and their check sum; the periodic
    /// start and stop requests go in their binary bytes as they are; an acknowledge is ACK and its
    /// four bytes; an answer is STX, its kind ('A' answer, 'D' answer type D, 'P' periodic answer),
    /// '0', the header counter, the kind's header ('000'; for 'P' the speed and '000'), the values,
    /// ETX and the check sum of the bytes from the kind up to ETX. A frame read in keeps its STX
    /// or ACK at index 0, so the header counter stands at index 3.
    /// </summary>
    public class ProtocolAj71 : ProtocolBase
    {
        /// <summary>
        /// The MIN value for header counter.
        /// </summary>
        public static readonly byte HeaderCounterMin = ASCII.SP;

        /// <summary>
        /// The MAX value for header counter.
        /// </summary>
        public static readonly byte HeaderCounterMax = ASCII.DEL;

	    /// <summary>
	    /// Number of unprocessed bytes held back before the receive buffer is cleared.
	    /// </summary>
	    private int bytesNotProcessedCountCausesClear;
	    /// <summary>
	    /// Collects incoming bytes across receive calls so that a frame split between reads can
	    /// still be put together.
	    /// </summary>
	    private List<byte> listBytes;

        /// <summary>
        /// Gets or sets the BytesNotProcessedCountCausesClear.
        /// </summary>
        public int BytesNotProcessedCountCausesClear
        {
            get
            {
                return bytesNotProcessedCountCausesClear;
            }

            set
            {
                bytesNotProcessedCountCausesClear = value;
            }
        }

        public ProtocolAj71()
        {
            bytesNotProcessedCountCausesClear = 256;
            listBytes = new List<byte>();
        }

        /// <summary>
        /// The process data in.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void ProcessDataIn(object sender, System.EventArgs e)
        {
            // Each frame found goes to the subscribers, in an ObjectEventArgs; bytes before it as
            // FrameBytesNotProcessed. The bytes of a frame not yet whole are kept for the next
            // call, up to BytesNotProcessedCountCausesClear.
            var bytes = (e as EventArgsDataInOut)?.Data;
            if (bytes == null)
                return;
            listBytes.AddRange(bytes);
            int indexFirstFrameByte = 0;
            for (IFrame frame; (frame = GetFrameNext(listBytes, ref indexFirstFrameByte)) != null;)
            {
                if (indexFirstFrameByte > 0)
                {
                    PublishDataInEvent(this, new ObjectEventArgs(FrameBytesNotProcessed.Get(listBytes.GetRange(0, indexFirstFrameByte))));
                    listBytes.RemoveRange(0, indexFirstFrameByte);
                }
                PublishDataInEvent(this, new ObjectEventArgs(frame));
            }
            if (listBytes.Count > BytesNotProcessedCountCausesClear)
            {
                PublishDataInEvent(this, new ObjectEventArgs(FrameBytesNotProcessed.Get(listBytes)));
                listBytes.Clear();
            }
        }

        /// <summary>
        /// The process data out.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void ProcessDataOut(object sender, System.EventArgs e)
        {
            // A frame to send (in an ObjectEventArgs) goes out in its line form.
            var frame = (e as ObjectEventArgs)?.Object as IFrame;
            if (frame == null)
                return;
            PublishDataOutEvent(this, new EventArgsDataInOut(this, GetBytesToSend(frame)));
        }

        /// <summary>
        /// The line form of a frame to send.
        /// </summary>
        public static byte[] GetBytesToSend(IFrame frame)
        {
            if (frame is FrameAcknowledge)
                return new[] { ASCII.ACK }.Concat(frame.Bytes).ToArray();
            if (frame is FrameReadPeriodicStart || frame is FrameReadPeriodicStop)
                return frame.Bytes.ToArray();
            return new[] { ASCII.ENQ }.Concat(frame.Bytes).Concat(GetCheckSum(frame.Bytes)).ToArray();
        }

        /// <summary>
        /// The get check sum.
        /// </summary>
        /// <param name="bytes">
        /// The bytes.
        /// </param>
        /// <returns>
        /// The <see cref="byte[]"/>.
        /// </returns>
        public static byte[] GetCheckSum(List<byte> bytes)
        {
            // The sum of the bytes, its low byte as two ASCII hex digits.
            int sum = bytes.Sum(p => p) & 0xFF;
            return Encoding.ASCII.GetBytes(sum.ToString("X2"));
        }

        /// <summary>
        /// The get frames.
        /// </summary>
        /// <param name="bytesToProcess">
        /// The bytes to process.
        /// </param>
        /// <returns>
        /// The <see cref="IFrame[]"/>.
        /// </returns>
        public static List<IFrame> GetFrames(IEnumerable<byte> bytesToProcess)
        {
            // Bytes before a frame, and those after the last, come as FrameBytesNotProcessed.
            var bytes = bytesToProcess.ToList();
            var frames = new List<IFrame>();
            int indexFirstFrameByte = 0;
            for (IFrame frame; (frame = GetFrameNext(bytes, ref indexFirstFrameByte)) != null;)
            {
                if (indexFirstFrameByte > 0)
                {
                    frames.Add(FrameBytesNotProcessed.Get(bytes.GetRange(0, indexFirstFrameByte)));
                    bytes.RemoveRange(0, indexFirstFrameByte);
                }
                frames.Add(frame);
            }
            if (bytes.Count > 0)
                frames.Add(FrameBytesNotProcessed.Get(bytes));
            return frames;
        }

        /// <summary>
        /// The get frame next.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">Index of the first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        public static IFrame GetFrameNext(List<byte> bytes, ref int indexFirstFrameByte)
        {
            // The index is passed by ref so the caller learns where the returned frame begins in
            // the buffer. Of the frames found, the first in the buffer is taken and its bytes are
            // removed; the bytes before it stay. Null when no whole frame is there.
            var finders = new Finder[]
            {
                GetFirstFrameAcknowledge_ACK, GetFirstFrameAnswer_STX, GetFirstFrameAnswerTypeD, GetFirstFrameReadPeriodicAnswer,
                GetFirstFrameRead, GetFirstFrameReadTypeD, GetFirstFrameWrite, GetFirstFrameReadPeriodicStart, GetFirstFrameReadPeriodicStop,
            };
            IFrame first = null;
            int indexFirst = int.MaxValue;
            foreach (var finder in finders)
            {
                int index = -1;
                var frame = finder(bytes, ref index);
                if (frame != null && index < indexFirst)
                {
                    first = frame;
                    indexFirst = index;
                }
            }
            if (first == null)
                return null;
            indexFirstFrameByte = indexFirst;
            bytes.RemoveRange(indexFirst, GetLineLength(first));
            return first;
        }

        private delegate IFrame Finder(List<byte> bytes, ref int indexFirstFrameByte);

        /// <summary>
        /// Bytes a frame read in took on the line: the binary ones and acknowledges their own;
        /// a request ENQ and the check sum besides, an answer its ETX and the check sum.
        /// </summary>
        private static int GetLineLength(IFrame frame)
        {
            if (frame is FrameAcknowledge || frame is FrameReadPeriodicStart || frame is FrameReadPeriodicStop)
                return frame.Bytes.Count;
            return frame.Bytes.Count + 3;
        }

        /// <summary>
        /// First request ENQ + ASCII bytes of the given code + check sum: its ASCII bytes, or
        /// null. getLength gives the length of the ASCII bytes from the bytes after ENQ.
        /// </summary>
        private static List<byte> GetFirstRequest(List<byte> bytes, string code, Func<List<byte>, int?> getLength, ref int indexFirstFrameByte)
        {
            for (int i = 0; i < bytes.Count; i++)
            {
                if (bytes[i] != ASCII.ENQ)
                    continue;
                var rest = bytes.GetRange(i + 1, bytes.Count - i - 1);
                if (rest.Count < code.Length || Encoding.ASCII.GetString(rest.GetRange(0, code.Length).ToArray()) != code)
                    continue;
                int? length = getLength(rest);
                if (length == null || length.Value + 2 > rest.Count)
                    continue;
                var frame = rest.GetRange(0, length.Value);
                if (GetCheckSum(frame).SequenceEqual(rest.GetRange(length.Value, 2)))
                {
                    indexFirstFrameByte = i;
                    return frame;
                }
            }
            return null;
        }

        /// <summary>
        /// First answer STX + kind ... ETX + check sum that passes check: the frame from STX up
        /// to ETX, or null.
        /// </summary>
        private static List<byte> GetFirstAnswer(List<byte> bytes, byte kind, int frameLengthMin, Func<List<byte>, bool> check, ref int indexFirstFrameByte)
        {
            for (int i = 0; i + 1 < bytes.Count; i++)
            {
                if (bytes[i] != ASCII.STX || bytes[i + 1] != kind)
                    continue;
                int etx = bytes.IndexOf(ASCII.ETX, i + 1);
                if (etx < 0 || etx + 2 >= bytes.Count)
                    continue;
                var frame = bytes.GetRange(i, etx - i);
                if (frame.Count >= frameLengthMin && GetCheckSum(frame.GetRange(1, frame.Count - 1)).SequenceEqual(bytes.GetRange(etx + 1, 2)) && check(frame))
                {
                    indexFirstFrameByte = i;
                    return frame;
                }
            }
            return null;
        }

        /// <summary>
        /// Like every GetFirstFrame helper here, this reports the frame start through the ref index
        /// and returns one frame type.
        /// </summary>
        private static IFrame GetFirstFrameRead(List<byte> bytes, ref int indexFirstFrameByte)
        {
            var frame = GetFirstRequest(bytes, 1536.ToString("X4"), p => FrameRead.FrameLength, ref indexFirstFrameByte);
            return frame == null ? null : FrameRead.Get(frame);
        }

        private static IFrame GetFirstFrameReadTypeD(List<byte> bytes, ref int indexFirstFrameByte)
        {
            var frame = GetFirstRequest(bytes, 1792.ToString("X4"), p => FrameReadTypeD.FrameLength, ref indexFirstFrameByte);
            return frame == null ? null : FrameReadTypeD.Get(frame);
        }

        private static IFrame GetFirstFrameReadPeriodicStop(List<byte> bytes, ref int indexFirstFrameByte)
        {
            // The stop request is fixed but for its header counter (index 3).
            for (int i = 0; i + FrameReadPeriodicStop.FrameLength <= bytes.Count; i++)
            {
                var frame = new FrameReadPeriodicStop(bytes[i + 3]);
                if (frame.Bytes.SequenceEqual(bytes.GetRange(i, FrameReadPeriodicStop.FrameLength)))
                {
                    indexFirstFrameByte = i;
                    return frame;
                }
            }
            return null;
        }

        /// <summary>
        /// The search first valid enq.
        /// </summary>
        /// <param name="bytes">
        /// The bytes.
        /// </param>
        /// <param name="frameLength">
        /// The frame length.
        /// </param>
        /// <returns></returns>
        private static int SearchFirstValidENQ(List<byte> bytes, int frameLength)
        {
            // Takes the expected frame length, so a start byte only counts when a whole frame of
            // that length can follow it.
            return SearchFirstValid(bytes, ASCII.ENQ, frameLength);
        }

        private static int SearchFirstValid(List<byte> bytes, byte startByte, int frameLength)
        {
            for (int i = 0; (i = bytes.IndexOf(startByte, i)) >= 0; i++)
                if (i + frameLength <= bytes.Count)
                    return i;
            return -1;
        }

        /// <summary>
        /// Same search as SearchFirstValidENQ, but for frames that begin with STX.
        /// </summary>
        private static int SearchFirstValidSTX(List<byte> bytes, int frameLength)
        {
            return SearchFirstValid(bytes, ASCII.STX, frameLength);
        }

        private static IFrame GetFirstFrameReadPeriodicStart(List<byte> bytes, ref int indexFirstFrameByte)
        {
            // The binary start request: its count byte (index 14) gives the number of addresses,
            // each a zero byte and the address in the platform's byte order.
            for (int i = 0; i + 17 <= bytes.Count; i++)
            {
                if (bytes[i] != 0x50 || bytes[i + 1] != 0 || bytes[i + 2] != 1 || bytes[i + 12] != 4 || bytes[i + 14] < 6 || (bytes[i + 14] - 6) % 6 != 0)
                    continue;
                int count = (bytes[i + 14] - 6) / 6;
                if (i + 17 + count * 3 > bytes.Count)
                    continue;
                var addresses = Enumerable.Range(0, count).Select(k => BitConverter.ToUInt16(bytes.ToArray(), i + 18 + k * 3)).ToList();
                var frame = FrameReadPeriodicStart.Get(bytes[i + 3], bytes[i + 4], addresses);
                if (frame.Bytes.SequenceEqual(bytes.GetRange(i, frame.Bytes.Count)))
                {
                    indexFirstFrameByte = i;
                    return frame;
                }
            }
            return null;
        }

        /// <summary>
        /// The get first frame read periodic answer.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameReadPeriodicAnswer(List<byte> bytes, ref int indexFirstFrameByte)
        {
            var frame = GetFirstAnswer(bytes, ASCII.P, FrameReadPeriodicAnswer.FrameLengthMin, FrameReadPeriodicAnswer.Check, ref indexFirstFrameByte);
            return frame == null ? null : FrameReadPeriodicAnswer.Get(frame);
        }

        /// <summary>
        /// The get first frame answer stx ack.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAnswer_STX_ACK(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        /// <summary>
        /// The get first frame acknowledge ack stx.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAcknowledge_ACK_STX(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        /// <summary>
        /// The get first frame acknowledge ack.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAcknowledge_ACK(List<byte> bytes, ref int indexFirstFrameByte)
        {
            int i = SearchFirstValid(bytes, ASCII.ACK, FrameAcknowledge.FrameLength);
            if (i < 0)
                return null;
            indexFirstFrameByte = i;
            return FrameAcknowledge.Get(bytes.GetRange(i, FrameAcknowledge.FrameLength));
        }

        /// <summary>
        /// The get first frame answer stx.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAnswer_STX(List<byte> bytes, ref int indexFirstFrameByte)
        {
            var frame = GetFirstAnswer(bytes, ASCII.A, FrameAnswer.FrameLengthMin, FrameAnswer.Check, ref indexFirstFrameByte);
            return frame == null ? null : FrameAnswer.Get(frame);
        }

        /// <summary>
        /// The get first frame answer stx short.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAnswer_STX_short(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }



        /// <summary>
        /// The get first frame write.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameWrite(List<byte> bytes, ref int indexFirstFrameByte)
        {
            var frame = GetFirstRequest(bytes, 5120.ToString("X4"), p => p.Count < FrameWrite.IndexByteLength1 + 1 || FrameWrite.ParseLength(p) == null ? (int?)null : FrameWrite.CalculateFrameLength(FrameWrite.ParseLength(p).Value) - 2, ref indexFirstFrameByte);
            return frame == null ? null : FrameWrite.Get(frame);
        }

        /// <summary>
        /// The get first frame answer length.
        /// </summary>
        /// <param name="bytes">
        /// The bytes.
        /// </param>
        /// <param name="indexFirstFrameByte">
        /// The index first frame byte.
        /// </param>
        /// <returns>
        /// The <see cref="IFrame"/>.
        /// </returns>
        private static IFrame GetFirstFrameReadPeriodicAnswer_Reverse(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        /// <summary>
        /// The get first frame answer length.
        /// </summary>
        /// <param name="bytes">
        /// The bytes.
        /// </param>
        /// <param name="indexFirstFrameByte">
        /// The index first frame byte.
        /// </param>
        /// <returns>
        /// The <see cref="IFrame"/>.
        /// </returns>
        private static IFrame GetFirstFrameAnswer_Reverse(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        private static IFrame GetFirstFrameAnswerTypeD(List<byte> bytes, ref int indexFirstFrameByte)
        {
            var frame = GetFirstAnswer(bytes, ASCII.D, 6, FrameAnswerTypeD.Check, ref indexFirstFrameByte);
            return frame == null ? null : FrameAnswerTypeD.Get(frame);
        }

        /// <summary>
        /// The get first frame answer stx_ mmm_ stx_ etx.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAnswer_STX_MMM_STX_ETX(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        /// <summary>
        /// The get first frame acknowledge ack data.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAcknowledge_ACK_Data(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }
    }
}
