namespace LANRITRO.IO.Protocols.AJ71
{
    using System.Collections.Generic;

    using Base;

    /// <summary>
    /// The frame response for read device for type D.
    /// </summary>
    public sealed class FrameReadTypeD : FrameReadWrite
    {
        /// <summary>
	    /// The frame of read response type D.
	    /// </summary>
        public static readonly int FrameLength = 17;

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
                return 0;
            }

            set
            {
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
            return default(FrameReadTypeD);
        }
        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The <see cref="FrameReadTypeD"/>.</returns>
        public static FrameReadTypeD Get(List<byte> bytes)
        {
            return default(FrameReadTypeD);
        }
        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return default(string);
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
            get
            {
                return default(ushort);
            }
        }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return default(string);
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
        }

        /// <summary>
        /// Gets data.
        /// </summary>
        public List<short> Data
        {
            get
            {
                return default(List<short>);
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
                return default(int);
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
            return default(FrameWrite);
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
            return default(byte?);
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The <see cref="FrameWrite"/>.</returns>
        public static FrameWrite Get(List<byte> bytes)
         {
            return default(FrameWrite);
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
            // bytes.
            return default(int);
        }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return default(string);
        }
    }
    /// <summary>
    /// The MC protocol base frame event argument.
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
                return default(int);
            }

            set
            {
            }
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
            return default(byte[]);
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
            return default(List<IFrame>);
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
            // the buffer.
            return default(IFrame);
        }

        /// <summary>
        /// Like every GetFirstFrame helper here, this reports the frame start through the ref index
        /// and returns one frame type.
        /// </summary>
        private static IFrame GetFirstFrameRead(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        private static IFrame GetFirstFrameReadTypeD(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        private static IFrame GetFirstFrameReadPeriodicStop(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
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
            return default(int);
        }

        /// <summary>
        /// Same search as SearchFirstValidENQ, but for frames that begin with STX.
        /// </summary>
        private static int SearchFirstValidSTX(List<byte> bytes, int frameLength)
        {
            return default(int);
        }

        private static IFrame GetFirstFrameReadPeriodicStart(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
        }

        /// <summary>
        /// The get first frame read periodic answer.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameReadPeriodicAnswer(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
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
            return default(IFrame);
        }

        /// <summary>
        /// The get first frame answer stx.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="indexFirstFrameByte">The index first frame byte.</param>
        /// <returns>The <see cref="IFrame"/>.</returns>
        private static IFrame GetFirstFrameAnswer_STX(List<byte> bytes, ref int indexFirstFrameByte)
        {
            return default(IFrame);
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
            return default(IFrame);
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
