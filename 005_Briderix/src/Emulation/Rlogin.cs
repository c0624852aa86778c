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

	/// <summary>
	/// Rlogin session component. It connects to port 513 from a local port in the 512 to 511 range,
	/// sends the login handshake, and answers the server's window size request.
	/// </summary>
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
			// This local endpoint setting is repeated in Connect(string), which also sets it on
			// its own TcpSession.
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

		/// <summary>
		/// The window size listener is queued before the handshake is written so that it is already
		/// waiting when the server sends the out-of-band request.
		/// </summary>
		public void Login(string username, string clientUsername)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.ReceiveWindowSizeRequest), null);
			int num = 0;
			// The handshake is a zero byte, then the client user name, the server user name and
			// the terminal type/speed, each followed by a zero byte. The buffer length counts
			// characters, so it assumes the encoding produces one byte per character.
			byte[] array = new byte[4 + clientUsername.Length + username.Length + this.terminalTypeSpeed.Length];
			array[num++] = 0;
			Array.Copy(Encoding.GetBytes(clientUsername), 0, array, num, clientUsername.Length);
			num += clientUsername.Length;
			array[num++] = 0;
			Array.Copy(Encoding.GetBytes(username), 0, array, num, username.Length);
			num += username.Length;
			array[num++] = 0;
			Array.Copy(Encoding.GetBytes(this.terminalTypeSpeed), 0, array, num, this.terminalTypeSpeed.Length);
			num += this.terminalTypeSpeed.Length;
			array[num++] = 0;
			base.Write(array, 0, array.Length);
			// The server replies with one byte. An empty read means the connection was closed, and
			// a reply of 1 means the rest of the stream is an error message, which becomes the
			// IOException text.
			Data data = base.Read(array, 0, 1);
			if (data.Count == 0)
			{
				throw new IOException("Connection dropped by server with no error code");
			}
			if (array[0] == 1)
			{
				throw new IOException(base.ReadToEnd().ToString());
			}
		}

		/// <summary>
		/// Waits for a single urgent byte of 128. The reply is twelve bytes: FF FF 's' 's', then
		/// rows, columns, pixel width and pixel height, each as a big-endian 16-bit value. For
		/// example, 24 rows gives 0,24 and 640 pixels gives 2,128.
		/// </summary>
		private void ReceiveWindowSizeRequest(object state)
		{
			try
			{
				byte[] array = new byte[1];
				int num = base.Socket.Receive(array, SocketFlags.OutOfBand);
				if (num == 1 && array[0] == 128)
				{
					byte[] array2 = new byte[12];
					array2[0] = (array2[1] = byte.MaxValue);
					array2[2] = (array2[3] = 115);
					array2[4] = (byte)(this.displayCharacters.Height / 256);
					array2[5] = (byte)(this.displayCharacters.Height % 256);
					array2[6] = (byte)(this.displayCharacters.Width / 256);
					array2[7] = (byte)(this.displayCharacters.Width % 256);
					array2[8] = (byte)(this.displayPixels.Width / 256);
					array2[9] = (byte)(this.displayPixels.Width % 256);
					array2[10] = (byte)(this.displayPixels.Height / 256);
					array2[11] = (byte)(this.displayPixels.Height % 256);
					base.Write(array2, 0, array2.Length);
				}
			}
			catch (Exception e)
			{
				base.Marshal(e);
			}
		}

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
