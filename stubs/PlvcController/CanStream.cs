using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using CanApi2;

namespace PlvcController
{
    /// <summary>
    /// The bytes a PLVC controller exchanges over CAN: it reads the messages on 0x7E1 (a length
    /// byte, six bytes of data, an offset byte) and writes its bytes in messages of up to eight
    /// on its reply id, 0x7E9 plus its index, or 0x7EF while it has none.
    /// </summary>
    internal abstract class CanMessageStream : LinkStream
    {
        public const uint IdRequest = 0x7E1;
        public const uint IdReplyFirst = 0x7E9;
        public const uint IdReplyUnInitialized = 0x7EF;

        private readonly uint idReply;
        private readonly Queue<byte> received = new Queue<byte>();
        protected volatile bool disposed;

        protected CanMessageStream(byte? index)
        {
            idReply = index.HasValue ? IdReplyFirst + index.Value : IdReplyUnInitialized;
        }

        /// <summary>
        /// The next message, or false when none waits.
        /// </summary>
        protected abstract bool TryReceive(out uint id, out byte[] data);

        protected abstract void Send(uint id, byte[] data);

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (received.Count == 0)
            {
                if (disposed)
                    return 0;
                if (!TryReceive(out uint id, out byte[] data))
                    Thread.Sleep(5);
                else if (id == IdRequest && data.Length == 8)
                    foreach (byte b in data.Skip(1).Take(6))
                        received.Enqueue(b);
            }
            int n = 0;
            for (; n < count && received.Count > 0; n++)
                buffer[offset + n] = received.Dequeue();
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; i += 8)
                Send(idReply, buffer.Skip(offset + i).Take(Math.Min(8, count - i)).ToArray());
        }

        public override void Flush()
        {
        }
    }

    /// <summary>
    /// CAN through the PCAN adapter stand-in (CanApi2): a client on the adapter's net at the
    /// baud rate, made when there is none.
    /// </summary>
    internal sealed class CanStream : CanMessageStream
    {
        private readonly byte client;

        public CanStream(byte hardwareHandle, int baudRate, byte? index)
            : base(index)
        {
            byte net = CanApiAPI.GetHardwareAndBaudrateForNetHandle().Where(p => p.Value.First == hardwareHandle && p.Value.Second == baudRate).Select(p => p.Key).FirstOrDefault();
            if (net == 0)
            {
                net = 1;
                while (CanApiAPI.GetActiveBaudrateForNetHandle().ContainsKey(net))
                    net++;
                Check(CanApiAPI.CreateNet(net, hardwareHandle, null, baudRate, CanApiAPI.MSGTYPE_STANDARD));
            }
            Check(CanApiAPI.RegisterClient("PlvcController" + (index?.ToString() ?? "-"), out client));
            Check(CanApiAPI.ConnectToNet(client, net));
        }

        private static void Check(TPCANStatus status)
        {
            if (status != TPCANStatus.PCAN_ERROR_OK)
                throw new IOException(CanApiAPI.ErrorGetText((uint)status));
        }

        protected override bool TryReceive(out uint id, out byte[] data)
        {
            bool ok = CanApiAPI.Read(client, out TCANRcvMsg msg) == TPCANStatus.PCAN_ERROR_OK;
            id = ok ? msg.CANMsg.ID : 0;
            data = ok ? msg.CANMsg.Data.Take(msg.CANMsg.Len).ToArray() : null;
            return ok;
        }

        protected override void Send(uint id, byte[] data)
        {
            var timestamp = new TCANTimestamp();
            CanApiAPI.Write(client, new TCANMsg { ID = id, MsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD, Len = (byte)data.Length, Data = data.Concat(new byte[8 - data.Length]).ToArray() }, ref timestamp);
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
            CanApiAPI.RemoveClient(client);
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// CAN through a network gateway: each message on the TCP connection is the count of bytes
    /// that follow, the id (four bytes, low byte first), the type and the data.
    /// </summary>
    internal sealed class GatewayStream : CanMessageStream
    {
        private readonly TcpListener listener;
        private NetworkStream stream;

        public GatewayStream(TcpListener listener, byte? index)
            : base(index)
        {
            this.listener = listener;
        }

        private NetworkStream Stream => stream ?? (stream = listener.AcceptTcpClient().GetStream());

        protected override bool TryReceive(out uint id, out byte[] data)
        {
            int count = Stream.ReadByte();
            byte[] message = new byte[Math.Max(0, count)];
            for (int read = 0; read < message.Length;)
            {
                int n = Stream.Read(message, read, message.Length - read);
                if (n <= 0)
                    break;
                read += n;
            }
            bool ok = count >= 5;
            id = ok ? BitConverter.ToUInt32(message, 0) : 0;
            data = ok ? message.Skip(5).ToArray() : null;
            return ok;
        }

        protected override void Send(uint id, byte[] data)
        {
            Stream.Write(new[] { (byte)(5 + data.Length) }.Concat(BitConverter.GetBytes(id)).Concat(new byte[] { 0 }).Concat(data).ToArray());
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
            stream?.Dispose();
            listener.Stop();
            base.Dispose(disposing);
        }
    }
}
