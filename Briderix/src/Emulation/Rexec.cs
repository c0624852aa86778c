/*
 * A TCP component that runs one remote command with the rexec protocol. It connects to port 512,
 * sends credentials and the command, then reads the reply through the inherited stream methods.
 * Start runs caller work on the thread pool, and failures in that work surface as Error events.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.ComponentModel;

namespace Briderix.Emulation
{
	[ToolboxItem(true)]
	[Description("The Rexec Component integrates event handling, Stream support, and a concise object model for on-line communications")]
	[LicenseProvider(typeof(LicenseProvider))]
	public class Rexec: TcpBase
	{
		/// <summary>
		/// The well-known rexec service port.
		/// </summary>
		public const int DefaultPort = 512;

		public Rexec(): this(null)
		{
		}

		public Rexec(IContainer container)
		{
			Encryption.LicenseHelper.CheckLicense(typeof(Rexec));
			if (container!=null)
			{
				container.Add(this);
			}
		}
	
		public void Connect(string hostNameOrAddress)
		{
			Connect(new TcpSession(new IPEndPoint(hostNameOrAddress, Rexec.DefaultPort)));
		}

		/// <summary>
		/// Sends four NUL-terminated fields: an empty stderr-port field, then user, password and
		/// command. Lengths count characters, so each string must encode to one byte per character.
		/// For example, "bob", "pw" and "ls" give 4 + 3 + 2 + 2 = 11 bytes.
		/// </summary>
		public void Execute(string username, string password, string command)
		{
			int i=0;

			byte[] buffer = new byte[4 + username.Length + password.Length + command.Length];
			buffer[i++]=(byte)0;
			Array.Copy(this.Encoding.GetBytes(username), 0, buffer, i, username.Length);
			i+=username.Length;
			buffer[i++]=(byte)0;
			Array.Copy(this.Encoding.GetBytes(password), 0, buffer, i, password.Length);
			i+=password.Length;
			buffer[i++]=(byte)0;
			Array.Copy(this.Encoding.GetBytes(command), 0, buffer, i, command.Length);
			i+=command.Length;
			buffer[i++]=(byte)0;

			this.Write(buffer);

			// The server answers with one status byte. A value of 1 means the rest of the stream
			// is an error message; any other value leaves the command's output in the stream for
			// the caller to read.
			int number = this.GetStream().Read(buffer, 0, 1);
			if (number==0)
			{
				throw new IOException("Connection dropped by server with no error code");
			}
			if (buffer[0]==1)
			{
				throw new IOException(this.ReadToEnd().ToString());
			}
		}

		public void Start(WaitCallback worker, object state)
		{
			// Queued through InvokeSafely so that an exception thrown by worker raises Error.
			ThreadPool.QueueUserWorkItem(new WaitCallback(InvokeSafely), new PendingCall(worker, state));
		}

		internal override void InvokeCall(PendingCall state)
		{
			(state.Target as WaitCallback)(state.Arguments[0]);
		}

	}

}
