using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.IO;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Protocols;
using LANRITRO.IO.Protocols.AJ71;
using LANRITRO.PlugIn.PcanUsbLogger;
using Xunit;
using Key = LANRITRO.PlugIn.PcanUsbLogger.Key;

namespace LANRITRO.Wpf.Tests.PlugIn
{
    /// <summary>
    /// What the PCAN-USB logger takes from the IO (LANRITRO.IO) as the dictionaries its lists are made
    /// from. Its channel routing (the data-out id and its last byte, the data-in ids), the 8-byte
    /// filter and the export line stand in its WPF screen and list elements, which do not load here.
    /// </summary>
    public class PcanUsbLoggerTests
    {
        /// <summary>
        /// The logger's client on the adapter (through the IO manager, the CanApi2 stand-in's
        /// loopback bus) gets what another client sends, as the logger reads it: the id, the data
        /// in their order without the two bytes of time, its end point, and that it is connected.
        /// </summary>
        [Fact]
        public void TheLoggersClientGetsTheMessagesOnTheBusAsTheLoggerReadsThem()
        {
            var io = new IoManager();
            var messages = new BlockingCollection<Dictionary<string, object>>();
            var connected = new BlockingCollection<string>();
            io.DataInEvent += (s, e) => { if (DataInDictionary.Get(e, DateTime.Now) is { } d && d.ContainsKey(Key.RawData)) messages.Add(d); };
            io.StatusChanged += (s, e) => { if (DataInDictionary.Get(e, DateTime.Now) is { } d && d.TryGetBool(Key.IsConnected) == true) connected.Add(d.TryGetString(Key.IdIoEndPoint)); };
            try
            {
                var baudRate = Helper.GetBaudRatePeak(50_000);
                var logger = Start(io, new ConfigurationPcanUsb { ClientName = "LANRITRO-VT-Log", DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = baudRate });
                Assert.Equal(logger, Take(connected, p => p == logger));
                var node = Start(io, new ConfigurationPcanUsb { ClientName = "node", DeviceHandle = CanApi2.CanApiAPI.PCAN_USBBUS1, BaudRate = baudRate });
                Assert.True(SpinWait.SpinUntil(() => io.GetStatus(node) == LANRITRO.IO.States.Running, 5000), $"{node} does not run");

                io.DataOut(this, new DataPublisherEventArgs(0x007, new byte[] { 0x05, 0x30, 0x36, 0x33 }, (byte)1) { DeviceId = node });

                var message = Take(messages, p => p.TryGetString(Key.IdIoEndPoint) == logger);
                Assert.Equal(0x007u, message.TryGetUInt(Key.Id));
                Assert.Equal((byte)4, message.TryGetByte(Key.Length));
                Assert.Equal(new byte[] { 0x05, 0x30, 0x36, 0x33 }, message.AsArrayByte(Key.RawData));
                Assert.Equal(new List<byte> { 0x05, 0x30, 0x36, 0x33 }, message.AsListByte(Key.RawData));
                Assert.True(message.Check(Key.DateTimeDataIn, typeof(DateTime)));
            }
            finally
            {
                io.Stop();
            }
        }

        /// <summary>
        /// The AJ71 protocol of a device and direction takes the data its data processor sends,
        /// in pieces as CAN carries them, and none of the other's; its frames are the request and
        /// answer of that device.
        /// </summary>
        [Fact]
        public void EachDevicesProtocolDecodesTheDataOfItsOwnDirection()
        {
            var logger = new Publisher();
            var frames = new BlockingCollection<Tuple<string, IFrame>>();
            var protocols = new[] { "out-3", "in-3" }.Select(id => new ProtocolAj71 { IdDataProcessor = id }).ToList();
            foreach (var protocol in protocols)
            {
                protocol.SetEventPublisher((IDataInEventPublisher)logger);
                protocol.DataInEvent += (s, e) => frames.Add(Tuple.Create(((ProtocolAj71)s).IdDataProcessor, (IFrame)((ObjectEventArgs)e).Object));
                protocol.Start();
            }
            try
            {
                logger.Send("out-3", ProtocolAj71.GetBytesToSend(FrameRead.Get(0x20, 0x0010, 1)));
                var answerBody = Ascii("A0\u00200000001");
                logger.Send("in-3", new[] { ASCII.STX }.Concat(answerBody).Concat(new[] { ASCII.ETX }).Concat(ProtocolAj71.GetCheckSum(answerBody.ToList())).ToArray());

                var found = new[] { frames.Take(new CancellationTokenSource(5000).Token), frames.Take(new CancellationTokenSource(5000).Token) }.ToDictionary(p => p.Item1, p => p.Item2);
                var read = DataInDictionary.Get(found["out-3"], 3, 0x007, DateTime.Now);
                Assert.Equal(Command.Read, read[Key.Type]);
                Assert.Equal(3, read.TryGetInt(Key.Device));
                Assert.Equal(0x007u, read.TryGetUInt(Key.Id));
                Assert.Equal((byte)0x20, read.TryGetByte(Key.Counter));
                Assert.Equal((ushort)0x0010, read[Key.Address]);
                Assert.Equal(4, read[Key.Length]);
                var value = DataInDictionary.Get(found["in-3"], 3, 0x447, DateTime.Now);
                Assert.Equal(ResponseType.Answer, value[Key.Type]);
                Assert.Equal(new List<short> { 1 }, value.AsListShort(Key.Data));
                Assert.Equal(0, frames.Count);
            }
            finally
            {
                protocols.ForEach(p => p.Stop());
            }
        }

        /// <summary>
        /// Each kind of frame is the request (LANRITRO.IO's Command) or answer (ResponseType) the logger
        /// lists, with what it holds; a frame of no such kind is none.
        /// </summary>
        [Fact]
        public void EveryKindOfFrameIsTheRequestOrAnswerTheLoggerLists()
        {
            Dictionary<string, object> Of(IFrame frame) => DataInDictionary.Get(frame, 0, 0x444, DateTime.Now);

            var typeD = Of(FrameReadTypeD.Get(0x21, 0x0030, 2));
            Assert.Equal(Command.ReadTypeD, typeD[Key.Type]);
            Assert.Equal((ushort)0x0030, typeD[Key.Address]);
            var write = Of(FrameWrite.Get(0x22, 0x0100, new List<short> { 1, -1 }));
            Assert.Equal(Command.Write, write[Key.Type]);
            Assert.Equal(new List<short> { 1, -1 }, write.AsListShort(Key.Data));
            var start = Of(FrameReadPeriodicStart.Get(0x23, 1, new List<ushort> { 0x10, 0x11 }));
            Assert.Equal(Command.ReadPeriodicStart, start[Key.Type]);
            Assert.Equal(new List<ushort> { 0x10, 0x11 }, start.AsListUShort(Key.Addresses));
            Assert.Equal(Command.ReadPeriodicStop, Of(new FrameReadPeriodicStop(0x24))[Key.Type]);
            var acknowledged = Of(FrameAcknowledge.Get(new List<byte> { ASCII.ACK, 0, 0, 0x25, 0 }));
            Assert.Equal(ResponseType.Acknowledged, acknowledged[Key.Type]);
            Assert.Equal((byte)0x25, acknowledged.TryGetByte(Key.Counter));
            var answerTypeD = Of(FrameAnswerTypeD.Get(Ascii("\u0002D0\u00260072").ToList()));
            Assert.Equal(ResponseType.AnswerTypeD, answerTypeD[Key.Type]);
            Assert.Equal("H", answerTypeD.TryGetString(Key.Data));
            var periodic = Of(FrameReadPeriodicAnswer.Get(Ascii("\u0002P0\u0027\u00050000001FFFF").ToList()));
            Assert.Equal(ResponseType.ReadPeriodicAnswer, periodic[Key.Type]);
            Assert.Equal((byte)5, periodic.TryGetByte(Key.Speed));
            Assert.Equal(new List<short> { 1, -1 }, periodic.AsListShort(Key.Data));
            var notProcessed = Of(FrameBytesNotProcessed.Get(new byte[] { 0x55 }));
            Assert.Equal(ResponseType.BytesNotProcessed, notProcessed[Key.Type]);
            Assert.Equal(new List<byte> { 0x55 }, notProcessed.AsListByte(Key.Bytes));
            Assert.Null(Of(FrameReadMulti.Get(0x28, new List<ushort> { 1 })));
        }

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

        private static string Start(IoManager io, IConfiguration configuration)
        {
            var answers = new BlockingCollection<Dictionary<string, object>>();
            io.Get("logger-test", configuration, (s, e) => answers.Add(e.GetDictionary()));
            var deviceId = answers.Take(new CancellationTokenSource(5000).Token).TryGetString(Key.Device);
            io.Start("logger-test", deviceId);
            return deviceId;
        }

        private static T Take<T>(BlockingCollection<T> items, Func<T, bool> match)
        {
            var token = new CancellationTokenSource(5000).Token;
            for (T item; ;)
                if (match(item = items.Take(token)))
                    return item;
        }

        /// <summary>
        /// Publishes as the logger's screen does: the data of a device and direction, from its
        /// data processor, in pieces of at most seven bytes.
        /// </summary>
        private sealed class Publisher : IDataInEventPublisher
        {
            public event EventHandler DataInEvent;

            public void Send(string idDataProcessor, byte[] bytes)
            {
                for (int i = 0; i < bytes.Length; i += 7)
                    DataInEvent?.Invoke(new DataProcessorId(idDataProcessor), new EventArgsDataInOut(this, bytes.Skip(i).Take(7).ToArray()));
            }
        }
    }
}
