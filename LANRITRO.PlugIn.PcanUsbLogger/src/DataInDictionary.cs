using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANRITRO.Base.Interfaces;
using LANRITRO.IO;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Protocols;
using LANRITRO.IO.Protocols.AJ71;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// What the IO (LANRITRO.IO) tells the logger, as the dictionaries the logger's lists are made from.
    /// </summary>
    public static class DataInDictionary
    {
        /// <summary>
        /// A CAN message of the IO manager (the two bytes of its time in ms, then its data) or the
        /// status of an end point; null for anything else. RawData is kept last byte first, as the
        /// readers of the dictionary (AsArrayByte, AsListByte) turn an array round.
        /// </summary>
        public static Dictionary<string, object> Get(EventArgs e, DateTime dateTimeDataIn)
        {
            if (e is DataPublisherEventArgs message && message.Data?.Length >= 2)
            {
                var data = message.Data.Skip(2).ToArray();
                return new Dictionary<string, object>
                {
                    [Key.IdIoEndPoint] = message.DeviceId,
                    [Key.Id] = message.Id,
                    [Key.Type] = message.MessageType,
                    [Key.Length] = (byte)data.Length,
                    [Key.RawData] = data.Reverse().ToArray(),
                    [Key.TimestampMillis] = (uint)message.Timestamp,
                    [Key.DateTimeDataIn] = dateTimeDataIn,
                };
            }
            if (e is EventArgsDataInOut status && status.Status.HasValue)
                return new Dictionary<string, object>
                {
                    [Key.IdIoEndPoint] = status.DeviceId,
                    [Key.IsConnected] = status.Status == States.Running,
                };
            return null;
        }

        /// <summary>
        /// A frame that the AJ71 protocol of a device found in the data of the CAN id given: the
        /// request's Command or the answer's ResponseType (Key.Type), its header counter, address,
        /// length, addresses, values and speed where it has them, and its bytes. Null for a frame
        /// of no such kind.
        /// </summary>
        public static Dictionary<string, object> Get(IFrame frame, int device, uint id, DateTime dateTimeDataIn)
        {
            object type = frame switch
            {
                FrameRead => Command.Read,
                FrameReadTypeD => Command.ReadTypeD,
                FrameWrite => Command.Write,
                FrameReadPeriodicStart => Command.ReadPeriodicStart,
                FrameReadPeriodicStop => Command.ReadPeriodicStop,
                FrameAcknowledge => ResponseType.Acknowledged,
                FrameAnswer => ResponseType.Answer,
                FrameAnswerTypeD => ResponseType.AnswerTypeD,
                FrameReadPeriodicAnswer => ResponseType.ReadPeriodicAnswer,
                FrameBytesNotProcessed => ResponseType.BytesNotProcessed,
                _ => null,
            };
            if (type == null)
                return null;
            var dict = new Dictionary<string, object>
            {
                [Key.Type] = type,
                [Key.Device] = device,
                [Key.Id] = id,
                [Key.DateTimeDataIn] = dateTimeDataIn,
                [Key.Bytes] = frame.Bytes,
            };
            // A request holds its header counter as two hex digits after its code.
            if (frame is FrameReadWrite)
                dict[Key.Counter] = Convert.ToByte(Encoding.ASCII.GetString(frame.Bytes.GetRange(4, 2).ToArray()), 16);
            else if (frame is FrameBase frameBase)
                dict[Key.Counter] = frameBase.HeaderCounter;
            if (frame is FrameReadWrite readWrite)
                dict[Key.Address] = readWrite.Address;
            switch (frame)
            {
                case FrameRead read: dict[Key.Length] = read.Length; break;
                case FrameReadTypeD read: dict[Key.Length] = read.Length; break;
                case FrameWrite write: dict[Key.Length] = write.Length; dict[Key.Data] = write.Data; break;
                case FrameReadPeriodicStart start: dict[Key.Addresses] = start.Addresses; break;
                case FrameAnswer answer: dict[Key.Data] = answer.Data; break;
                case FrameAnswerTypeD answer: dict[Key.Data] = answer.Data; break;
                case FrameReadPeriodicAnswer answer: dict[Key.Data] = answer.Data; dict[Key.Speed] = answer.Speed; break;
            }
            return dict;
        }
    }

    /// <summary>
    /// The data processor of one device and direction on the logger's bus, as the AJ71 protocol
    /// (LANRITRO.IO) knows it: the protocol whose IdDataProcessor is this Id takes the data it sends.
    /// </summary>
    public sealed class DataProcessorId : IIdentifiable
    {
        public DataProcessorId(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
