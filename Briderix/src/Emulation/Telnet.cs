/*
 * Provides a Telnet client whose data passes through a TelnetStream that holds the desired client
 * and server option collections and carries out negotiation. Option properties edit those
 * collections; the Binary and Echo setters also renegotiate while the connection is open and only
 * store the setting while it is closed. State changes point the stream at the current base stream
 * and reset it on connect, and GetStream hands out that stream rather than the raw base stream.
 * Option-change events go through SynchronizingObject when it requires invocation, while
 * CommandReceived handlers run on the raising thread.
 */
using Briderix.Internal;
using System;
using System.Collections.Generic;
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

namespace Briderix.Emulation
{
	[ToolboxItem(true)]
	[Description("The Telnet Component performs comprehensive option negotiation.")]
	[LicenseProvider(typeof(LicenseProvider))]
	public class Telnet : PtyBase 
	{
		private const string Crlf = "\r\n";

		public const int DefaultPort = 23;

		/// <summary>
		/// Created once in the constructor and kept for the component's lifetime; only its base
		/// stream changes between connections.
		/// </summary>
		private TelnetStream telnetStream;

		private EventHandler<CommandEventArgs> commandReceived;

		private EventHandler<OptionEventArgs> clientOptionChanged;

		private EventHandler<OptionEventArgs> serverOptionChanged;

		public Telnet() : this(null)
		{
		}

		public Telnet(IContainer container)
		{
			Encryption.LicenseHelper.CheckLicense(typeof(Telnet));
			if (container != null)
			{
				container.Add(this);
			}
			this.telnetStream = new TelnetStream(this);
		}

		protected override void OnStateChanged(EventArgs e)
		{
			// Nothing changes on close; in any other state the stream is pointed at the current
			// base stream, and on Connected it is reset first so a new session does not inherit
			// the old one's state.
			if (base.State != ConnectionState.Closed)
			{
				if (base.State == ConnectionState.Connected)
				{
					this.telnetStream.Reset();
				}
				this.telnetStream.baseStream = base.GetStream();
			}
			base.OnStateChanged(e);
		}

		public void Connect(string hostNameOrAddress)
		{
			this.Connect(new TcpSession(new IPEndPoint(hostNameOrAddress, Telnet.DefaultPort)));
		}

		/// <summary>
		/// Attaches the base stream lazily in case GetStream is called before any state change has
		/// done it.
		/// </summary>
		public override Stream GetStream()
		{
			if (this.telnetStream.baseStream == null)
			{
				this.telnetStream.baseStream = base.GetStream();
			}
			return this.telnetStream;
		}

		/// <summary>
		/// Unlike the option events, this calls handlers directly on the calling thread without
		/// going through SynchronizingObject.
		/// </summary>
		internal void RaiseCommandReceived(CommandEventArgs e)
		{
			this.InvokeCommandReceived(e);
		}

		private void InvokeCommandReceived(object e)
		{
			this.OnCommandReceived(e as CommandEventArgs);
		}

		protected virtual void OnCommandReceived(CommandEventArgs e)
		{
			EventHandler<CommandEventArgs> eventHandler = this.commandReceived;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		[Category("Telnet"), Description("Raised when a Telnet command is received.")]
		public event EventHandler<CommandEventArgs> CommandReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.commandReceived += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.commandReceived -= value;
			}
		}

		internal void RaiseClientOptionChanged(OptionEventArgs e)
		{
			// When SynchronizingObject needs invocation, handlers run on its thread through a
			// synchronous Invoke, and this call waits for them to finish.
			if (this.SynchronizingObject != null && this.SynchronizingObject.InvokeRequired)
			{
				this.SynchronizingObject.Invoke(new WaitCallback(this.InvokeClientOptionChanged), new object[]
				{
					e
				});
				return;
			}
			this.InvokeClientOptionChanged(e);
		}

		private void InvokeClientOptionChanged(object e)
		{
			this.OnClientOptionChanged(e as OptionEventArgs);
		}

		protected virtual void OnClientOptionChanged(OptionEventArgs e)
		{
			EventHandler<OptionEventArgs> eventHandler = this.clientOptionChanged;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		[Category("Telnet"), Description("Raised when a client Telnet option has changed state (WILL or WONT confirmed).")]
		public event EventHandler<OptionEventArgs> ClientOptionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.clientOptionChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.clientOptionChanged -= value;
			}
		}

		internal void RaiseServerOptionChanged(OptionEventArgs e)
		{
			if (this.SynchronizingObject != null && this.SynchronizingObject.InvokeRequired)
			{
				this.SynchronizingObject.Invoke(new WaitCallback(this.InvokeServerOptionChanged), new object[]
				{
					e
				});
				return;
			}
			this.InvokeServerOptionChanged(e);
		}

		private void InvokeServerOptionChanged(object e)
		{
			this.OnServerOptionChanged(e as OptionEventArgs);
		}

		protected virtual void OnServerOptionChanged(OptionEventArgs e)
		{
			EventHandler<OptionEventArgs> eventHandler = this.serverOptionChanged;
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		[Category("Telnet"), Description("Raised when a server Telnet option has changed state (DO or DONT confirmed).")]
		public event EventHandler<OptionEventArgs> ServerOptionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.serverOptionChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.serverOptionChanged -= value;
			}
		}

		[DefaultValue(OptionState.Off), Category("Telnet Options"), Description("Indicates that the 'Transmit-Binary' option should be negotiated for all data sent/received.")]
		public OptionState Binary
		{
			get
			{
				// Reports only the server-side state, although the setter changes both sides.
				return this.GetOptionState(OptionCode.TransmitBinary, this.ServerOptions);
			}
			set
			{
				this.SetOptionState(OptionCode.TransmitBinary, this.telnetStream.ServerOptions, value);
				this.SetOptionState(OptionCode.TransmitBinary, this.telnetStream.ClientOptions, value);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Returns a collection of desired client options ('WILL' commands are sent)."), Category("Telnet Options")]
		public OptionCollection ClientOptions
		{
			get
			{
				return this.telnetStream.ClientOptions;
			}
		}

		[DefaultValue(OptionState.RequestOn), Description("Indicates that the remote host should echo all Telnet data it receives back to the client."), Category("Telnet Options")]
		public OptionState Echo
		{
			get
			{
				return this.GetOptionState(OptionCode.Echo, this.ServerOptions);
			}
			set
			{
				this.SetOptionState(OptionCode.Echo, this.telnetStream.ServerOptions, value);
			}
		}

		[Category("Telnet Options"), Description("Returns a collection of desired server options ('DO' commands are sent)."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OptionCollection ServerOptions
		{
			get
			{
				return this.telnetStream.ServerOptions;
			}
		}

		[DefaultValue("tty"), Description("Specifies the desired terminal type for server emulation purposes."), Category("Telnet Options")]
		public string TerminalType
		{
			get
			{
				// The suboption holds one zero byte before the name, so the getter decodes from
				// index 1.
				Option option = this.telnetStream.ClientOptions.Find(OptionCode.TerminalType);
				if (option == null)
				{
					return "";
				}
				return Encoding.GetString(option.SubOption, 1, option.SubOption.Length - 1);
			}
			set
			{
				Option option = this.telnetStream.ClientOptions.Find(OptionCode.TerminalType);
				byte[] bytes = Encoding.GetBytes(value);
				// For "vt100" this builds six bytes: a zero followed by the five encoded
				// characters.
				byte[] subOption = new byte[bytes.Length + 1];
				Array.Copy(bytes, 0, subOption, 1, bytes.Length);
				// An empty name removes the option instead of storing a lone zero byte.
				if (value != "")
				{
					subOption[0] = 0;
					if (option == null)
					{
						this.telnetStream.ClientOptions.Add(new Option(OptionCode.TerminalType, subOption));
						return;
					}
					option.SubOption = subOption;
					return;
				}
				else if (option != null)
				{
					this.telnetStream.ClientOptions.Remove(option);
				}
			}
		}

		[Category("Telnet Options"), Description("Specifies the desired window-size for the Telnet WindowSize option (normally 80x24)."), DefaultValue(typeof(Size), "80,24")]
		public Size WindowSize
		{
			get
			{
				Option option = this.telnetStream.ClientOptions.Find(OptionCode.WindowSize);
				if (option == null)
				{
					return new Size(0, 0);
				}
				// Width and height come from the bytes at indexes 1 and 3, matching the layout the
				// setter writes.
				return new Size(option.SubOption[1], option.SubOption[3]);
			}
			set
			{
				Option option = this.telnetStream.ClientOptions.Find(OptionCode.WindowSize);
				// A 0x0 size removes the option rather than storing a zero window.
				if (value.Height == 0 && value.Width == 0)
				{
					this.telnetStream.ClientOptions.Remove(option);
					return;
				}
				byte[] subOption = new byte[4];
				subOption[0] = (subOption[2] = 0);
				// Convert.ToByte throws OverflowException outside 0 to 255, so 80x24 becomes
				// 0,80,0,24 but a width of 300 throws.
				subOption[1] = Convert.ToByte(value.Width);
				subOption[3] = Convert.ToByte(value.Height);
				if (option == null)
				{
					this.telnetStream.ClientOptions.Add(new Option(OptionCode.WindowSize, subOption));
					return;
				}
				option.SubOption = subOption;
			}
		}

		public Data Login(Credentials credentials)
		{
			return this.PerformLogin(credentials.UsernamePrompt, credentials.Username, credentials.PasswordPrompt, credentials.Password, credentials.CommandPrompt, credentials.PromptTimeout);
		}

		/// <summary>
		/// Reads up to each prompt in turn and writes the reply only after that prompt arrives,
		/// collecting everything read into one transcript.
		/// </summary>
		private Data PerformLogin(string usernamePrompt, string username, string passwordPrompt, string password, string commandPrompt, int promptTimeout)
		{
			// The previous ReceiveTimeout is saved so the finally block can restore it whatever
			// the outcome.
			int receiveTimeout = base.SocketOption.ReceiveTimeout;
			base.SocketOption.ReceiveTimeout = promptTimeout;
			Data result;
			try
			{
				MemoryStream memoryStream = new MemoryStream();
				Data data = base.ReadToDelimiter(usernamePrompt);
				memoryStream.Write(data.Buffer, 0, data.Count);
				base.Write(username + Crlf);
				data = base.ReadToDelimiter(passwordPrompt);
				memoryStream.Write(data.Buffer, 0, data.Count);
				base.Write(password + Crlf);
				// With no command prompt, the transcript ends at the password prompt and carries
				// an empty delimiter.
				if (commandPrompt.Length == 0)
				{
					result = new Data(memoryStream.ToArray(), 0, (int)memoryStream.Length, Encoding, "", DataDirection.In);
				}
				else
				{
					try
					{
						data = base.ReadToDelimiter(commandPrompt);
					}
					catch (DataException e)
                    {
						// A Winsock timeout (error code 10060) two exceptions deep is tolerated:
						// the partial data read so far becomes the last piece of the transcript,
						// so a command prompt that never arrives does not fail the login; any
						// other error is rethrown.
						SocketException socketError = e.InnerException.InnerException as SocketException;
						if (socketError == null || socketError.ErrorCode != 10060)
						{
							throw;
						}
						data = e.DataRead;
					}
					memoryStream.Write(data.Buffer, 0, data.Count);
					// The result keeps the delimiter of the last read.
					result = new Data(memoryStream.ToArray(), 0, (int)memoryStream.Length, Encoding, data.Delimiter, DataDirection.In);
				}
			}
			finally
			{
				base.SocketOption.ReceiveTimeout = receiveTimeout;
			}
			return result;
		}

		/// <summary>
		/// SendSubOption, SendOption and SendCommand pass straight through to the stream and return
		/// whatever it returns.
		/// </summary>
		public byte[] SendSubOption(OptionCode code, byte[] subOption)
		{
			return this.telnetStream.SendCommand(code, subOption);
		}

		public byte[] SendOption(Command command, OptionCode code)
		{
			return this.telnetStream.SendCommand(command, code);
		}

		public byte[] SendCommand(Command command)
		{
			return this.telnetStream.SendCommand(command);
		}

		public void Refresh()
		{
			this.telnetStream.NegotiateOptions();
		}

		private OptionState GetOptionState(OptionCode code, OptionCollection options)
		{
			Option option = options.Find(code);
			if (option == null)
			{
				return OptionState.Off;
			}
			return option.State;
		}

		/// <summary>
		/// Turning an option off while closed deletes it outright; any other change adds or updates
		/// the entry and renegotiates only when the connection is not closed.
		/// </summary>
		private void SetOptionState(OptionCode code, OptionCollection options, OptionState state)
		{
			if (state == OptionState.Off && base.State == ConnectionState.Closed)
			{
				options.Remove(options.Find(code));
				return;
			}
			Option option = options.Find(code);
			if (option == null)
			{
				options.Add(new Option(code, null, state));
			}
			else
			{
				option.State = state;
			}
			if (base.State != ConnectionState.Closed)
			{
				this.telnetStream.NegotiateOptions();
			}
		}

		/// <summary>
		/// Same pattern as Rlogin.Start: worker and state travel in a PendingCall through
		/// InvokeSafely on a pool thread, and InvokeCall below unpacks them.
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
