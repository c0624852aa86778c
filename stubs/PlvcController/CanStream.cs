using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CanApi2;

namespace PlvcController
{
    /// <summary>
    /// The bytes a PLVC controller exchanges over CAN: it reads the messages on 0x7E1 (a length
    /// byte, six bytes of data, an offset byte) and writes its bytes in messages of up to eight
    /// on its reply id.
    /// </summary>
    internal sealed class CanStream : Stream
    {
        public const uint IdRequest = 0x7E1;
        public const uint IdReplyFirst = 0x7E9;
        public const uint IdReplyUnInitialized = 0x7EF;

        private readonly byte client;
        private readonly uint idReply;
        private readonly Queue<byte> received = new Queue<byte>();
        private volatile bool disposed;

        public CanStream(byte hardwareHandle, int baudRate, byte? index)
        {
            idReply = index.HasValue ? IdReplyFirst + index.Value : IdReplyUnInitialized;
            byte net = CanApiAPI.GetHardwareAndBaudrateForNetHandle().Where(p => p.Value.First == hardwareHandle && p.Value.Second == baudRate).Select(p => p.Key).FirstOrDefault();
            if (net == 0)
            {
                net = 1;
                while (CanApiAPI.GetActiveBaudrateForNetHandle().ContainsKey(net))
                    net++;
                Check(CanApiAPI.CreateNet(net, hardwareHandle, null, baudRate, CanApiAPI.MSGTYPE_STANDARD));
            }
            Check(CanApiAPI.RegisterClient("PlvcController" + idReply.ToString("X3"), out client));
            Check(CanApiAPI.ConnectToNet(client, net));
        }

        private static void Check(TPCANStatus status)
        {
            if (status != TPCANStatus.PCAN_ERROR_OK)
                throw new IOException(CanApiAPI.ErrorGetText((uint)status));
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (received.Count == 0)
            {
                if (disposed)
                    return 0;
                if (CanApiAPI.Read(client, out TCANRcvMsg msg) == TPCANStatus.PCAN_ERROR_OK && msg.CANMsg.ID == IdRequest && msg.CANMsg.Len == 8)
                    foreach (byte b in msg.CANMsg.Data.Skip(1).Take(6))
                        received.Enqueue(b);
                else
                    Thread.Sleep(5);
            }
            int n = 0;
            for (; n < count && received.Count > 0; n++)
                buffer[offset + n] = received.Dequeue();
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; i += 8)
            {
                byte[] data = buffer.Skip(offset + i).Take(Math.Min(8, count - i)).ToArray();
                var timestamp = new TCANTimestamp();
                CanApiAPI.Write(client, new TCANMsg { ID = idReply, MsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD, Len = (byte)data.Length, Data = data.Concat(new byte[8 - data.Length]).ToArray() }, ref timestamp);
            }
        }

        public override void Flush()
        {
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
            CanApiAPI.RemoveClient(client);
            base.Dispose(disposing);
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
