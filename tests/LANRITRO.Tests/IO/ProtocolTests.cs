/*
 * Exercises the AJ71 frame classes and ProtocolAj71, first as a static byte-stream splitter and
 * then as a started component fed through DataIn. It also covers the CAN data processors' send
 * splitting and receive filtering, and the VT100 trigger monitor's level reporting. Asynchronous
 * results are gathered in BlockingCollections and taken with a five-second cancellation, so a
 * missing event fails instead of hanging. The Answer helper builds checksummed answer frames, and
 * Screen is the text source the monitor reads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using LANRITRO.Base;
using LANRITRO.IO;
using LANRITRO.IO.DataProcessor;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Protocols.AJ71;
using LANRITRO.IO.Protocols.VT100;
using Xunit;

namespace LANRITRO.Tests.IO
{
    /// <summary>
    /// The AJ71 frames and their protocol, the CAN data processors and the VT100 trigger monitor.
    /// </summary>
    public class ProtocolTests
    {
        [Fact]
        public void Aj71RequestsAreParsedBackFromTheirBytes()
        {
            var read = FrameRead.Get(0x41, 0x1234, 5);
            var readBack = FrameRead.Get(read.Bytes);
            Assert.Equal(read.Bytes, readBack.Bytes);
            Assert.Equal((ushort)0x1234, readBack.Address);
            // The parsed length is not the count given: a read of 5 reads back as 20.
            Assert.Equal(20, readBack.Length);

            var write = FrameWrite.Get(0x42, 0x0100, new List<short> { 1, -1, 0x7FFF });
            var writeBack = FrameWrite.Get(write.Bytes);
            Assert.Equal((ushort)0x0100, writeBack.Address);
            // Negative and maximum 16-bit values survive the round trip through the bytes.
            Assert.Equal(new List<short> { 1, -1, 0x7FFF }, writeBack.Data);
        }

        [Fact]
        public void ProtocolSplitsAByteStreamIntoFrames()
        {
            var stop = new FrameReadPeriodicStop(0x21);
            // The stream holds a stray leading byte, a read request, an answer of kind A, an
            // acknowledge, a periodic-stop request, an answer of kind D and a trailing STX with no
            // end, so unrecognised bytes are tested at both ends.
            var bytes = new List<byte> { 0x55 }
                .Concat(ProtocolAj71.GetBytesToSend(FrameRead.Get(0x20, 0x0010, 1)))
                .Concat(Answer('A', 0x20, "0001FFFF"))
                .Concat(new byte[] { ASCII.ACK, 0, 0, 0x22, 0 })
                .Concat(stop.Bytes)
                .Concat(Answer('D', 0x23, "7279"))
                .Concat(new byte[] { ASCII.STX, (byte)'A' });

            var frames = ProtocolAj71.GetFrames(bytes);

            Assert.Equal(new[] { typeof(FrameBytesNotProcessed), typeof(FrameRead), typeof(FrameAnswer), typeof(FrameAcknowledge), typeof(FrameReadPeriodicStop), typeof(FrameAnswerTypeD), typeof(FrameBytesNotProcessed) },
                frames.Select(p => p.GetType()));
            Assert.Equal((ushort)0x0010, ((FrameRead)frames[1]).Address);
            // The values "0001FFFF" are read four hex digits at a time: 0x0001 gives 1, and 0xFFFF
            // read as a signed short gives -1.
            Assert.Equal(new List<short> { 1, -1 }, ((FrameAnswer)frames[2]).Data);
            Assert.Equal(0x22, ((FrameAcknowledge)frames[3]).HeaderCounter);
            // An acknowledge built for sending has the bytes of one received.
            Assert.Equal(frames[3].Bytes, new FrameAcknowledge(0, 0, 0x22, 0).Bytes);
            Assert.Equal("HO", ((FrameAnswerTypeD)frames[5]).Data);
            // The unfinished tail is returned as it is, with its exact bytes, rather than dropped.
            Assert.Equal(new List<byte> { ASCII.STX, (byte)'A' }, frames[6].Bytes);
        }

        [Fact]
        public void ProtocolPublishesTheFramesOfTheDataItIsGiven()
        {
            var protocol = new ProtocolAj71();
            var frames = new BlockingCollection<IFrame>();
            protocol.DataInEvent += (s, e) => frames.Add((IFrame)((ObjectEventArgs)e).Object);
            protocol.Start();
            try
            {
                var answer = Answer('A', 0x20, "0001");
                // a frame in two pieces
                protocol.DataIn(this, new EventArgsDataInOut(this, answer.Take(5).ToArray()));
                protocol.DataIn(this, new EventArgsDataInOut(this, answer.Skip(5).ToArray()));

                // The token cancels after 5 s, and Take then throws, which fails the test instead
                // of blocking it.
                var frame = frames.Take(new CancellationTokenSource(5000).Token);
                Assert.Equal(new List<short> { 1 }, ((FrameAnswer)frame).Data);
            }
            finally
            {
                protocol.Stop();
            }
        }

        [Fact]
        public void AnAnswerWithAValueThatIsNotHexHasNoData()
        {
            var frames = ProtocolAj71.GetFrames(Answer('A', 0x20, "0001G001"));

            // One invalid digit empties the whole data list, even the valid first value.
            Assert.Empty(((FrameAnswer)frames.Single()).Data);
        }

        [Fact]
        public void PlvcDataIsCutIntoThreeCanFramesOfSixBytes()
        {
            // Received messages are filtered by the listed 0x7E9, while sending uses CanIdPlvc.
            var processor = new DataProcessorCanPlvc(new List<uint> { 0x7E9 }) { CanIdPlvc = 0x7E1 };
            var frames = new BlockingCollection<DataPublisherEventArgs>();
            processor.DataOutEvent += (s, e) => frames.Add((DataPublisherEventArgs)e);
            processor.Start();
            try
            {
                var data = Enumerable.Range(1, 14).Select(p => (byte)p).ToArray();
                processor.DataOut(this, new DataPublisherEventArgs(0x7E1, data, (byte)1));

                // Fourteen payload bytes at six per frame need three frames: 6, 6 and 2.
                var sent = Enumerable.Range(0, 3).Select(p => frames.Take(new CancellationTokenSource(5000).Token)).ToList();
                Assert.All(sent, p => Assert.Equal(0x7E1u, p.Id));
                Assert.Equal(new byte[] { 7, 1, 2, 3, 4, 5, 6, 6 }, sent[0].Data);
                Assert.Equal(new byte[] { 7, 7, 8, 9, 10, 11, 12, 6 }, sent[1].Data);
                // Each frame wraps six payload bytes between the same first and last byte; the
                // last frame fills its four unused slots with zeros.
                Assert.Equal(new byte[] { 7, 13, 14, 0, 0, 0, 0, 6 }, sent[2].Data);
            }
            finally
            {
                processor.Stop();
            }
        }

        [Fact]
        public void CanMessagesOfAnIdNotListedAreDropped()
        {
            var processor = new DataProcessorCan(new List<uint> { 0x7E9 });
            var messages = new List<DataPublisherEventArgs>();
            processor.DataInEvent += (s, e) => messages.Add((DataPublisherEventArgs)e);

            // DataIn waits until the bytes of the message before are taken.
            Assert.True(System.Threading.Tasks.Task.Run(() =>
            {
                // Id 0x123 is not in the filter, so this message produces no event.
                processor.DataIn(this, new DataPublisherEventArgs(0x123, new byte[] { 0x10, 0x00, 1, 2 }, (ushort)0x10));
                processor.DataIn(this, new DataPublisherEventArgs(0x7E9, new byte[] { 0x20, 0x00, 3, 4 }, (ushort)0x20));
            }).Wait(5000));

            var message = Assert.Single(messages);
            Assert.Equal(0x7E9u, message.Id);
            // The two leading bytes of the message are not part of the published data, and the
            // timestamp passes through unchanged.
            Assert.Equal(new byte[] { 3, 4 }, message.Data);
            Assert.Equal(0x20, message.Timestamp);

            // A processor that takes no bytes (no filter) still takes the next message.
            var unfiltered = new DataProcessorCan(null);
            // The Wait bound makes the test fail, rather than hang, if the second DataIn blocks
            // waiting for the first message's bytes to be taken.
            Assert.True(System.Threading.Tasks.Task.Run(() =>
            {
                unfiltered.DataIn(this, new DataPublisherEventArgs(0x7E9, new byte[] { 0x10, 0x00, 1, 2 }, (ushort)0x10));
                unfiltered.DataIn(this, new DataPublisherEventArgs(0x7E9, new byte[] { 0x20, 0x00, 3, 4 }, (ushort)0x20));
            }).Wait(5000));
        }

        [Fact]
        public void Vt100TriggerMonitorSetsTheLevelOfTheScreenText()
        {
            var monitor = new Vt100TriggerMonitor();
            // Each trigger maps a matching text to a level; the no-data timeout is a minute,
            // longer than this test runs.
            monitor.Init(XElement.Parse(
                "<Vt100TriggerMonitor>" +
                "<TimeoutInMsNoDataReceivedCausesScreenClear>60000</TimeoutInMsNoDataReceivedCausesScreenClear>" +
                "<Trigger Id='Menu'><Match Level='2' Text='^Main menu' /></Trigger>" +
                "<Trigger Id='Login'><Match Level='1' Text='login:' /></Trigger>" +
                "</Vt100TriggerMonitor>"));
            var levels = new BlockingCollection<int>();
            monitor.DataInEvent += (s, e) => levels.Add((int)((ObjectEventArgs)e).Object);
            var screen = new Screen();
            // The monitor learns of new text through Screen's DataOutEvent and reads the text
            // through the Output that Screen provides.
            monitor.SetEventPublisher((IDataOutEventPublisher)screen);
            monitor.Start();
            try
            {
                screen.Show("Main menu\r\n1 Parameters");
                Assert.Equal(2, levels.Take(new CancellationTokenSource(5000).Token));
                // After the VT100 erase-display sequence no trigger text is on screen, and the
                // level falls back to 0.
                screen.Show("\u001b[2J");
                Assert.Equal(0, levels.Take(new CancellationTokenSource(5000).Token));
                screen.Show("PLVC\r\nlogin:");
                // "login:" matches on the second line, which gives the Login trigger's level.
                Assert.Equal(1, levels.Take(new CancellationTokenSource(5000).Token));
            }
            finally
            {
                monitor.Stop();
            }
        }

        /// <summary>
        /// STX, kind, '0', header counter, the kind's header, the values, ETX, check sum.
        /// </summary>
        private static byte[] Answer(char kind, byte headerCounter, string values)
        {
            // Builds the bytes between STX and ETX; kind A carries one more '0' in its header than
            // kind D.
            var frame = new List<byte> { (byte)kind, (byte)'0', headerCounter, (byte)'0', (byte)'0' };
            if (kind == 'A')
                frame.Add((byte)'0');
            frame.AddRange(Encoding.ASCII.GetBytes(values));
            // The checksum is computed over these inner bytes only, excluding STX and ETX, and is
            // appended after ETX.
            return new[] { ASCII.STX }.Concat(frame).Concat(new[] { ASCII.ETX }).Concat(ProtocolAj71.GetCheckSum(frame)).ToArray();
        }

        /// <summary>
        /// The double is its own text output, so the monitor reads whatever was last shown.
        /// </summary>
        private sealed class Screen : IDataProvider, ITextOutput, IDataOutEventPublisher
        {
            private string text;

            public event EventHandler DataOutEvent;

            public ITextOutput Output => this;

            public string GetText() => text;

            public void Show(string value)
            {
                // The text is set before the event is raised, so handlers read the new screen.
                text = value;
                DataOutEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
