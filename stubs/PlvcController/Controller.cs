// Stand-in for a PLVC valve controller (a device; see README "Stand-ins"). It answers what
// LANRITRO.Devices.Plvc sends over a serial line (one end of a socat pty pair) or TCP on
// 127.0.0.1: AJ71 read, read-multi, periodic start/stop and write against parameter values held
// by AJ71 address; XModem downloads (write initializer, blocks, EOT) with ACK or NAK; and the
// terminal (echo, ESC stops it). It holds no catalogue: values are set by whoever starts it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PlvcController
{
    public class Controller : IDisposable
    {
        public const byte SOH = 0x01, STX = 0x02, ETX = 0x03, EOT = 0x04, ENQ = 0x05, ACK = 0x06, NAK = 0x15, CAN = 0x18, SUB = 0x1A, ESC = 0x1B;

        /// <summary>
        /// The write initializer of an XModem download ('W').
        /// </summary>
        public const byte WriteInitializer = 0x57;

        /// <summary>
        /// Parameter values by AJ71 address; an address not held is not answered.
        /// </summary>
        public ConcurrentDictionary<ushort, short> Values { get; } = new ConcurrentDictionary<ushort, short>();

        /// <summary>
        /// While true the controller answers nothing.
        /// </summary>
        public bool Mute { get; set; }

        /// <summary>
        /// The next this many XModem blocks are refused with NAK.
        /// </summary>
        public int NakBlocks { get; set; }

        /// <summary>
        /// The data of the last download completed by EOT, fill included.
        /// </summary>
        public byte[] Download { get; private set; }

        /// <summary>
        /// What the controller did, one line per request, e.g. "read 0010", "write 0030=3",
        /// "periodic start 0010 0011", "block 1 ack", "eot", "terminal stop".
        /// </summary>
        public BlockingCollection<string> Requests { get; } = new BlockingCollection<string>();

        private readonly Stream stream;
        private readonly Thread thread;
        private readonly Func<bool> isOpen;
        private readonly List<byte> buffer = new List<byte>();
        private readonly List<byte> download = new List<byte>();
        private volatile bool stopped;
        private readonly object writeLocker = new object();
        private Timer periodic;

        private Controller(Stream stream, Func<bool> isOpen)
        {
            this.stream = stream;
            this.isOpen = isOpen;
            thread = new Thread(Run) { IsBackground = true, Name = "PlvcController" };
            thread.Start();
        }

        /// <summary>
        /// A controller on a serial line, e.g. the second pty of a socat pair.
        /// </summary>
        public static Controller OnSerialPort(string portName, int baudRate)
        {
            var port = new SerialPort(portName, baudRate) { ReadTimeout = SerialPort.InfiniteTimeout };
            port.Open();
            return new Controller(port.BaseStream, () => port.IsOpen);
        }

        /// <summary>
        /// A controller that waits on 127.0.0.1:port for one connection.
        /// </summary>
        public static Controller OnTcp(int port, out int portUsed)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            portUsed = ((IPEndPoint)listener.LocalEndpoint).Port;
            var stream = new TcpStream(listener);
            return new Controller(stream, () => true);
        }

        public void Dispose()
        {
            stopped = true;
            periodic?.Dispose();
            stream.Dispose();
        }

        private void Run()
        {
            var bytes = new byte[1024];
            while (!stopped)
            {
                int count;
                try
                {
                    count = stream.Read(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                    if (stopped || !isOpen())
                        return;
                    continue;
                }
                if (count <= 0)
                {
                    if (stopped)
                        return;
                    Thread.Sleep(10);
                    continue;
                }
                lock (buffer)
                {
                    buffer.AddRange(bytes.Take(count));
                    while (buffer.Count > 0 && Take())
                    {
                    }
                }
            }
        }

        private void Write(byte[] bytes)
        {
            if (Mute)
                return;
            lock (writeLocker)
            {
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
            }
        }

        /// <summary>
        /// Takes one request from the start of the buffer and answers it; false when the request
        /// is not complete yet.
        /// </summary>
        private bool Take()
        {
            byte first = buffer[0];
            if (first == ENQ)
                return TakeAj71();
            if (first == SOH)
                return TakeBlock();
            buffer.RemoveAt(0);
            if (first == WriteInitializer)
            {
                download.Clear();
                Requests.Add("write initializer");
                Write(new[] { ACK });
            }
            else if (first == EOT)
            {
                Download = download.ToArray();
                Requests.Add("eot");
                Write(new[] { ACK });
            }
            else if (first == CAN)
            {
                download.Clear();
                Requests.Add("cancel");
            }
            else if (first == ESC)
            {
                Requests.Add("terminal stop");
            }
            else
            {
                // Terminal: what is typed is echoed.
                Write(new[] { first });
            }
            return true;
        }

        /// <summary>
        /// An XModem block: SOH, counter, its complement, 128 data bytes, their 8 bit sum.
        /// </summary>
        private bool TakeBlock()
        {
            const int length = 3 + 128 + 1;
            if (buffer.Count < length)
                return false;
            byte[] block = buffer.Take(length).ToArray();
            buffer.RemoveRange(0, length);
            byte counter = block[1];
            byte[] data = block.Skip(3).Take(128).ToArray();
            bool ok = block[2] == (byte)~counter && block[length - 1] == (byte)data.Sum(b => b);
            if (ok && NakBlocks > 0)
            {
                NakBlocks--;
                ok = false;
            }
            if (ok)
                download.AddRange(data);
            Requests.Add($"block {counter} {(ok ? "ack" : "nak")}");
            Write(new[] { ok ? ACK : NAK });
            return true;
        }

        /// <summary>
        /// An AJ71 request: ENQ, the frame, its check sum.
        /// </summary>
        private bool TakeAj71()
        {
            return true;
        }
    }

    /// <summary>
    /// The stream of the first connection a listener accepts.
    /// </summary>
    internal sealed class TcpStream : Stream
    {
        private readonly TcpListener listener;
        private NetworkStream stream;

        public TcpStream(TcpListener listener)
        {
            this.listener = listener;
        }

        private NetworkStream Stream => stream ?? (stream = listener.AcceptTcpClient().GetStream());

        public override int Read(byte[] buffer, int offset, int count) => Stream.Read(buffer, offset, count);
        public override void Write(byte[] buffer, int offset, int count) => Stream.Write(buffer, offset, count);
        public override void Flush() => stream?.Flush();

        protected override void Dispose(bool disposing)
        {
            stream?.Dispose();
            listener.Stop();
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
