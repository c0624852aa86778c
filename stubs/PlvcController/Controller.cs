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
        /// Whether bytes of no request are echoed, as a terminal does.
        /// </summary>
        public bool Echo { get; set; } = true;

        /// <summary>
        /// The data of the last download completed by EOT, fill included.
        /// </summary>
        public byte[] Download { get; private set; }

        /// <summary>
        /// What the controller holds by download mode (PlvcDownload): 2 the user parameters, 1 the
        /// PLC program. A download of UserParameterLength bytes is the user parameters, any other
        /// the PLC program.
        /// </summary>
        public ConcurrentDictionary<short, byte[]> Memory { get; } = new ConcurrentDictionary<short, byte[]>();

        public const int UserParameterLength = 4352;

        /// <summary>
        /// The AJ71 address of the download mode (PlvcDownload).
        /// </summary>
        public const ushort DownloadMode = 0x54;

        /// <summary>
        /// The next this many blocks of an upload are sent with a wrong check sum.
        /// </summary>
        public int BadBlocks { get; set; }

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
        private byte[] upload;
        private int uploadIndex;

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
        /// A controller behind a CAN gateway that waits on 127.0.0.1:port (0: any free port) for
        /// one connection; the CAN messages go as the network link sends them.
        /// </summary>
        public static Controller OnTcp(int port, byte? index, out int portUsed)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            portUsed = ((IPEndPoint)listener.LocalEndpoint).Port;
            return new Controller(new GatewayStream(listener, index), () => true) { Echo = false };
        }

        /// <summary>
        /// A controller on the CAN bus of a PCAN adapter (the CanApi2 stand-in's loopback): it
        /// takes its requests on 0x7E1 and replies on 0x7E9 plus its index, or on 0x7EF while it
        /// has none (index null).
        /// </summary>
        public static Controller OnCan(byte hardwareHandle, int baudRate, byte? index)
        {
            return new Controller(new CanStream(hardwareHandle, baudRate, index), () => true) { Echo = false };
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
            if (Mute || stopped)
                return;
            lock (writeLocker)
            {
                try
                {
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                }
                catch (Exception) when (stopped)
                {
                    // The line went away with the controller.
                }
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
            if (first == 0x50)
                return TakeAj71Periodic();
            if (first == SOH)
                return TakeBlock();
            buffer.RemoveAt(0);
            if (first == STX && Values.TryGetValue(DownloadMode, out short mode) && mode != 0 || upload != null && (first == ACK || first == NAK))
            {
                Upload(first);
            }
            else if (first == WriteInitializer)
            {
                download.Clear();
                Requests.Add("write initializer");
                Write(new[] { ACK });
            }
            else if (first == EOT)
            {
                Download = download.ToArray();
                Memory[Download.Length == UserParameterLength ? (short)2 : (short)1] = Download;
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
            else if (Echo)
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
        /// An XModem upload of what the controller holds for its download mode: STX starts it with
        /// the first block, or is refused with CAN when nothing is held; ACK sends the next block,
        /// after the last one EOT; NAK sends the same again; the ACK of EOT ends it.
        /// </summary>
        private void Upload(byte first)
        {
            if (first == STX)
            {
                Memory.TryGetValue(Values[DownloadMode], out upload);
                uploadIndex = 0;
                Requests.Add(upload == null ? "upload refused" : "upload");
                if (upload == null)
                {
                    Write(new[] { CAN });
                    return;
                }
            }
            else
            {
                int blocks = upload.Length / 128;
                Requests.Add($"upload {(uploadIndex < blocks ? $"block {uploadIndex + 1}" : "eot")} {(first == ACK ? "ack" : "nak")}");
                if (first == ACK && ++uploadIndex > blocks)
                {
                    upload = null;
                    return;
                }
            }
            if (uploadIndex == upload.Length / 128)
            {
                Write(new[] { EOT });
                return;
            }
            byte counter = (byte)(uploadIndex + 1);
            byte[] data = upload.Skip(128 * uploadIndex).Take(128).ToArray();
            byte sum = (byte)data.Sum(b => b);
            if (BadBlocks > 0)
            {
                BadBlocks--;
                sum++;
            }
            Write(new byte[] { SOH, counter, (byte)~counter }.Concat(data).Concat(new[] { sum }).ToArray());
        }

        /// <summary>
        /// An AJ71 request in ASCII: ENQ, the frame, the low byte of the frame's byte sum as two
        /// hex digits. The frame starts with its code and the header counter (two hex digits):
        /// read "0600" (byte count at 20, address at 22), read-multi "0B00" (addresses from 26, six
        /// digits each), write "1400" (value count at 13, decimal; address at 15; values from 19).
        /// A read of an address not held is not answered.
        /// </summary>
        private bool TakeAj71()
        {
            if (buffer.Count < 5)
                return false;
            string code = Encoding.ASCII.GetString(buffer.GetRange(1, 4).ToArray());
            int length;
            switch (code)
            {
                case "0600":
                    length = 26;
                    break;
                case "1400":
                    if (buffer.Count < 16)
                        return false;
                    length = 19 + 4 * int.Parse(Encoding.ASCII.GetString(buffer.GetRange(14, 2).ToArray()));
                    break;
                case "0B00":
                    length = 26 + 6 * ((buffer[5] - 6) / 6);
                    break;
                default:
                    buffer.RemoveAt(0);
                    return true;
            }
            if (buffer.Count < 1 + length + 2)
                return false;
            byte[] frame = buffer.GetRange(1, length).ToArray();
            string checkSum = Encoding.ASCII.GetString(buffer.GetRange(1 + length, 2).ToArray());
            buffer.RemoveRange(0, 1 + length + 2);
            if (checkSum != GetCheckSum(frame))
            {
                Requests.Add("check sum wrong");
                return true;
            }
            string text = Encoding.ASCII.GetString(frame);
            if (!byte.TryParse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber, null, out byte headerCounter))
            {
                Requests.Add($"{code}: no header counter");
                return true;
            }
            switch (code)
            {
                case "0600":
                    {
                        ushort address = Hex(text, 22);
                        int count = Math.Max(1, Convert.ToInt32(text.Substring(20, 2), 16) / 2);
                        var addresses = Enumerable.Range(address, count).Select(a => (ushort)a).ToList();
                        Requests.Add("read " + string.Join(" ", addresses.Select(a => a.ToString("X4"))));
                        Answer('A', headerCounter, new byte[0], addresses);
                        break;
                    }
                case "0B00":
                    {
                        var addresses = Enumerable.Range(0, (length - 26) / 6).Select(i => Hex(text, 28 + 6 * i)).ToList();
                        Requests.Add("read multi " + string.Join(" ", addresses.Select(a => a.ToString("X4"))));
                        Answer('A', headerCounter, new byte[0], addresses);
                        break;
                    }
                case "1400":
                    {
                        ushort address = Hex(text, 15);
                        int count = (length - 19) / 4;
                        for (int i = 0; i < count; i++)
                        {
                            short value = unchecked((short)Hex(text, 19 + 4 * i));
                            Values[(ushort)(address + i)] = value;
                            Requests.Add($"write {address + i:X4}={value}");
                        }
                        Write(new byte[] { ACK, 0, 0, headerCounter, 0 });
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// The binary periodic requests: start (0x50 0 1, header counter, speed in 10 ms, then after
        /// 17 bytes a zero byte and the address, low byte first, per address) and stop (17 fixed
        /// bytes but the header counter). Both are acknowledged; while started, the values are
        /// sent at the speed.
        /// </summary>
        private bool TakeAj71Periodic()
        {
            if (buffer.Count < 17)
                return false;
            byte headerCounter = buffer[3];
            if (buffer[12] == 6)
            {
                buffer.RemoveRange(0, 17);
                periodic?.Dispose();
                periodic = null;
                Requests.Add("periodic stop");
                Write(new byte[] { ACK, 0, 0, headerCounter, 0 });
                return true;
            }
            int count = (buffer[14] - 6) / 6;
            if (buffer.Count < 17 + 3 * count)
                return false;
            byte speed = buffer[4];
            var addresses = Enumerable.Range(0, count).Select(i => (ushort)(buffer[18 + 3 * i] | buffer[19 + 3 * i] << 8)).ToList();
            buffer.RemoveRange(0, 17 + 3 * count);
            Requests.Add("periodic start " + string.Join(" ", addresses.Select(a => a.ToString("X4"))));
            Write(new byte[] { ACK, 0, 0, headerCounter, 0 });
            periodic?.Dispose();
            int interval = Math.Max(1, speed * 10);
            periodic = new Timer(_ => Answer('P', headerCounter, new[] { speed }, addresses), null, interval, interval);
            return true;
        }

        private static ushort Hex(string text, int index)
        {
            return ushort.Parse(text.Substring(index, 4), System.Globalization.NumberStyles.HexNumber);
        }

        private static string GetCheckSum(IEnumerable<byte> bytes)
        {
            return (bytes.Sum(b => b) & 0xFF).ToString("X2");
        }

        /// <summary>
        /// An answer: STX, the kind ('A' answer, 'P' periodic answer), '0', the header counter,
        /// the kind's header bytes and "000", the values as four hex digits each, ETX, and the check
        /// sum of the bytes from the kind up to ETX.
        /// </summary>
        private void Answer(char kind, byte headerCounter, byte[] header, List<ushort> addresses)
        {
            var values = new List<short>();
            foreach (ushort address in addresses)
            {
                if (!Values.TryGetValue(address, out short value))
                    return;
                values.Add(value);
            }
            var frame = new List<byte> { (byte)kind, (byte)'0', headerCounter };
            frame.AddRange(header);
            frame.AddRange(Encoding.ASCII.GetBytes("000" + string.Concat(values.Select(v => v.ToString("X4")))));
            Write(new[] { STX }.Concat(frame).Concat(new[] { ETX }).Concat(Encoding.ASCII.GetBytes(GetCheckSum(frame))).ToArray());
        }
    }

    /// <summary>
    /// A line the controller reads and writes in order, without seeking.
    /// </summary>
    internal abstract class LinkStream : Stream
    {
        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
