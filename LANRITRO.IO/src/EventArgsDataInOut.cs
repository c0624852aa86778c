using System;
using LANRITRO.Base.Interfaces;

namespace LANRITRO.IO
{
    /// <summary>
    /// What travels between devices, managers, data processors and protocols: data read or to
    /// write, or a status, with the object it comes from.
    /// </summary>
    public class EventArgsDataInOut : EventArgs
    {
        public object Source { get; }

        /// <summary>
        /// The device the data comes from, or is for when written through a manager.
        /// </summary>
        public string DeviceId { get; set; }

        public int? Status { get; }

        public byte[] Data { get; }

        public EventArgsDataInOut(object source)
        {
            Source = source;
            DeviceId = (source as IIdentifiable)?.Id;
        }

        public EventArgsDataInOut(object source, int status) : this(source)
        {
            Status = status;
        }

        public EventArgsDataInOut(object source, byte[] data) : this(source)
        {
            Data = data;
        }
    }

    /// <summary>
    /// A CAN message: its id and data, with the time it was received or the type to send it as.
    /// </summary>
    public class DataPublisherEventArgs : EventArgsDataInOut
    {
        public uint Id { get; }

        public ushort Timestamp { get; }

        public byte MessageType { get; }

        public DataPublisherEventArgs(uint id, byte[] data, ushort timestamp) : base(null, data)
        {
            Id = id;
            Timestamp = timestamp;
        }

        public DataPublisherEventArgs(uint id, byte[] data, byte messageType) : base(null, data)
        {
            Id = id;
            MessageType = messageType;
        }
    }
}
