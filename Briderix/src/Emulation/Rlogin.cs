/*
 * Performs an rlogin client login over a PtyBase connection. Connect opens a session to port 513
 * from a fixed local endpoint; Login queues a pool worker that answers the server's out-of-band
 * window-size request, writes the null-separated handshake and checks the server's one-byte
 * status. DisplayCharacters, DisplayPixels and TerminalTypeSpeed are read when those messages are
 * built, so they should be set before calling Login.
 */
namespace Briderix.Emulation
{
	using Briderix.Internal;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.IO.Compression;
	using System.Drawing.Imaging;
	using System.Net.Sockets;
	using System.Resources;
	using System.Threading;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;

	[LicenseProvider(typeof(LicenseProvider)), ToolboxItem(true), Description("The Rlogin Component integrates event handling, Stream support, and a concise object model for on-line communications")]
	public class Rlogin : PtyBase
	{
		public const int DefaultPort = 513;

		private Size displayCharacters = new Size(72, 24);

		private Size displayPixels = new Size(640, 480);

		private string terminalTypeSpeed = "vt320/19200";

		public Rlogin() : this(null)
		{
		}

		public Rlogin(IContainer container)
		{
			Encryption.LicenseHelper.CheckLicense(typeof(Rlogin));
			if (container != null)
			{
				container.Add(this);
			}
			base.SocketOption.LocalEndPoint = new IPEndPoint(System.Net.IPAddress.Any, 512, 511);
		}

		[DefaultValue(typeof(Size), "72,24"), Description("Number of columns and rows that will be sent to the host during login."), Category("Rlogin")]
		public Size DisplayCharacters
		{
			get
			{
				return this.displayCharacters;
			}
			set
			{
				this.displayCharacters = value;
			}
		}

		[Description("Pixel size of the display that will be sent to the host during login."), Category("Rlogin"), DefaultValue(typeof(Size), "640,480")]
		public Size DisplayPixels
		{
			get
			{
				return this.displayPixels;
			}
			set
			{
				this.displayPixels = value;
			}
		}

		[Description("TerminalType and Speed that will be sent to the host during login."), DefaultValue("vt320/19200"), Category("Rlogin")]
		public string TerminalTypeSpeed
		{
			get
			{
				return this.terminalTypeSpeed;
			}
			set
			{
				this.terminalTypeSpeed = value;
			}
		}

		public void Connect(string hostNameOrAddress)
		{
			TcpSession tcpSession = new TcpSession(new IPEndPoint(hostNameOrAddress, Rlogin.DefaultPort));
			tcpSession.LocalEndPoint = new IPEndPoint(System.Net.IPAddress.Any, 512, 511);
			this.Connect(tcpSession);
		}

		public void Login(string username)
		{
			this.Login(username, username);
		}

		public void Login(string username, string clientUsername)
		{
			// Queued before the handshake goes out, so the wait for the urgent byte runs alongside
			// the rest of the login.
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.ReceiveWindowSizeRequest), null);
			int offset = 0;
			// Four zero bytes frame the three strings; client and server name "ab" with
			// "vt320/19200" give 4 + 2 + 2 + 11 = 19 bytes.
			byte[] buffer = new byte[4 + clientUsername.Length + username.Length + this.terminalTypeSpeed.Length];
			buffer[offset++] = 0;
			Array.Copy(Encoding.GetBytes(clientUsername), 0, buffer, offset, clientUsername.Length);
			offset += clientUsername.Length;
			buffer[offset++] = 0;
			Array.Copy(Encoding.GetBytes(username), 0, buffer, offset, username.Length);
			offset += username.Length;
			buffer[offset++] = 0;
			Array.Copy(Encoding.GetBytes(this.terminalTypeSpeed), 0, buffer, offset, this.terminalTypeSpeed.Length);
			offset += this.terminalTypeSpeed.Length;
			buffer[offset++] = 0;
			base.Write(buffer, 0, buffer.Length);
			Data data = base.Read(buffer, 0, 1);
			// No byte means the server closed without answering; a status of 1 means the rest of
			// the stream is error text, which becomes the exception message.
			if (data.Count == 0)
			{
				throw new IOException("Connection dropped by server with no error code");
			}
			if (buffer[0] == 1)
			{
				throw new IOException(base.ReadToEnd().ToString());
			}
		}

		private void ReceiveWindowSizeRequest(object state)
		{
			try
			{
				byte[] urgent = new byte[1];
				int received = base.Socket.Receive(urgent, SocketFlags.OutOfBand);
				// Answers only when exactly one urgent byte equal to 128 arrives; anything else
				// ends the worker without a reply.
				if (received == 1 && urgent[0] == 128)
				{
					// Two 255 bytes, two 115 bytes, then rows, columns, pixel width and pixel
					// height as big-endian 16-bit values: 72x24 and 640x480 give 0,24 0,72 2,128
					// 1,224.
					byte[] reply = new byte[12];
					reply[0] = (reply[1] = byte.MaxValue);
					reply[2] = (reply[3] = 115);
					reply[4] = (byte)(this.displayCharacters.Height / 256);
					reply[5] = (byte)(this.displayCharacters.Height % 256);
					reply[6] = (byte)(this.displayCharacters.Width / 256);
					reply[7] = (byte)(this.displayCharacters.Width % 256);
					reply[8] = (byte)(this.displayPixels.Width / 256);
					reply[9] = (byte)(this.displayPixels.Width % 256);
					reply[10] = (byte)(this.displayPixels.Height / 256);
					reply[11] = (byte)(this.displayPixels.Height % 256);
					base.Write(reply, 0, reply.Length);
				}
			}
			catch (Exception e)
			{
				// Handed to Marshal rather than escaping the pool thread, where an unhandled
				// exception would end the process.
				base.Marshal(e);
			}
		}

		/// <summary>
		/// Wraps worker and state in a PendingCall that runs through InvokeSafely on a pool thread;
		/// InvokeCall below unpacks it.
		/// </summary>
		public void Start(WaitCallback worker, object state)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.InvokeSafely), new ComponentBase.PendingCall(worker, new object[]
			{
				state
			}));
		}

		internal override void InvokeCall(ComponentBase.PendingCall item)
		{
            (item.Target as WaitCallback)(item.Arguments[0]);
		}
	}
}
