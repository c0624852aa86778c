/*
 * A TCP connection component whose streams are layered as socket, NetworkStream, PrefetchStream,
 * an optional SslStream, and a TcpStreamWrapper that every read and write goes through. Connect
 * creates and binds the socket and connects directly or to a proxy. InitializeConnection then
 * builds the stream chain and runs any proxy handshake. The SSL methods swap the wrapper's inner
 * stream to add or drop encryption. Blocking reads return Data views or throw DataException
 * holding the bytes read so far. Close tears everything down.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.ComponentModel;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;

using Briderix.Internal;

namespace Briderix.Emulation
{
	public class TcpBase: SocketBase
	{
		NetworkStream networkStream;
		PrefetchStream bufferstream;
		SslStream sslStream;
		TcpStreamWrapper logstream;
		TcpSocketOption socketOption;

		EventHandler<DataEventArgs> dataEvent;
		EventHandler stateEvent;
		EventHandler<DataEventArgs> logEvent;

		DateTime connectTime;
		DateTime closeTime;
		System.Net.IPEndPoint remoteEndPoint;

		internal TcpBase()
		{
			this.socketOption = new TcpSocketOption(this);
		}

		/// <summary>
		/// Wraps an already connected socket, so ApplyOptions and the proxy handshake do not run.
		/// </summary>
		internal TcpBase(Socket socket): this()
		{
			this.socket=socket;
			InitializeConnection(null);
		}

		internal void NotifyLog(Data data, bool synchronous)
		{
			this.OnLog(new DataEventArgs(data, null, null));
		}

		internal void NotifyStateChanged(ConnectionState state)
		{
			this.OnStateChanged(new EventArgs());
		}

		public void Marshal(Data data, string message, object state)
		{
			this.OnData(new DataEventArgs(data, message, state));
		}

		/// <summary>
		/// Raised with synchronous true, so with a synchronizing object the caller waits until the
		/// handlers finish.
		/// </summary>
		protected virtual void OnData(DataEventArgs e)
		{
			this.RaiseEvent(dataEvent, e, true);
		}

		[Category("Marshaled Data")]
		[Description("Raised when Marshal(Data, string, object) is used.")]
		public event EventHandler<DataEventArgs> Data
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				dataEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				dataEvent -= value;
			}

		}

		protected virtual void OnStateChanged(EventArgs e)
		{
			this.RaiseEvent(stateEvent, e, true);
		}

		[Category("Property Changed")]
		[Description("Raised when the value of the State property changes.")]
		public event EventHandler StateChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				stateEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				stateEvent -= value;
			}

		}


		/// <summary>
		/// The bytes are copied because the handler is raised without waiting and may run after the
		/// caller has reused its buffer. Nothing is copied when no handler is attached.
		/// </summary>
		protected virtual void OnLog(DataEventArgs e)
		{
			if (logEvent != null)
			{
				byte[] buffer = new byte[e.Data.Count];
				Array.Copy(e.Data.Buffer, e.Data.Offset, buffer, 0, e.Data.Count);
				this.RaiseEvent(logEvent, new DataEventArgs(new Data(buffer, 0, e.Data.Count, e.Data.Encoding, e.Data.Delimiter, e.Data.Direction), null, null), false);
			}
		}

		[Category("Marshaled Data")]
		[Description("Raised when data is read or written.")]
		public event EventHandler<DataEventArgs> Log
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				logEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				logEvent -= value;
			}
		}

		[Browsable(false)]
		public ConnectionState State
		{
			get
			{
				// SSL is checked first because networkStream stays set while the connection is
				// encrypted; Close clears networkStream, which yields Closed.
				if (sslStream != null && sslStream.IsAuthenticated)
				{
					return ConnectionState.ConnectedAndSecure;
				}
				if (networkStream != null)
				{
					return ConnectionState.Connected;
				}
				return ConnectionState.Closed;
			}
		}

		public void AuthenticateAsClient(ClientSecurity security)
		{
			// The true argument leaves the inner stream open when this SslStream closes, so the
			// connection can continue without encryption after ShutdownSsl.
			this.sslStream = new SslStream(this.bufferstream, true, security.ValidationCallback, security.SelectionCallback);
			this.sslStream.AuthenticateAsClient(security.TargetHost, security.Certificates, security.Protocols, security.CheckCertificateRevocation);
			// Pointing the wrapper at the SslStream makes every later read and write through
			// GetStream encrypted.
			this.logstream.baseStream = this.sslStream;
			NotifyStateChanged(this.State);
		}

		public void AuthenticateAsServer(ServerSecurity security)
		{
			this.sslStream = new SslStream(this.bufferstream, true, security.ValidationCallback);
			this.sslStream.AuthenticateAsServer(security.Certificate, security.RequireClientCertificate, security.Protocols, security.CheckCertificateRevocation);
			this.logstream.baseStream = this.sslStream;
			NotifyStateChanged(this.State);
		}

		[Browsable(false)]
		public DateTime ConnectTime
		{
			get
			{
				return this.connectTime;
			}
		}

		[Browsable(false)]
		public DateTime CloseTime
		{
			get
			{
				return this.closeTime;
			}
		}

		[Browsable(false)]
		public NetworkStream NetworkStream
		{
			get
			{
				return this.networkStream;
			}
		}

		[Browsable(false)]
		public System.Net.IPEndPoint RemoteEndPoint
		{
			get
			{
				return this.remoteEndPoint;
			}
		}

		[Description("Exerts fine control over socket operation.")]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		public TcpSocketOption SocketOption
		{
			get
			{
				return this.socketOption;
			}
			set
			{
				this.socketOption=value;
			}
		}

		[Browsable(false)]
		public SslStream SslStream
		{
			get
			{
				return this.sslStream;
			}
		}

		/// <summary>
		/// Needs an active SslStream. After closing it, traffic goes to networkStream directly.
		/// </summary>
		public void ShutdownSsl()
		{
			this.sslStream.Close();
			this.sslStream=null;
			this.logstream.baseStream = this.networkStream;
			NotifyStateChanged(this.State);
		}

		public void Connect(TcpSession session)
		{
			// A local end point of another address family would not match the socket, so it is
			// replaced with a default one of the remote's family.
			if (session.LocalEndPoint.AddressFamily!=session.RemoteEndPoint.AddressFamily)
			{
				session.LocalEndPoint=new IPEndPoint(session.RemoteEndPoint.AddressFamily);
			}
			this.SocketOption.localEndPoint = session.LocalEndPoint;

			// With a proxy, the socket must match the proxy's address family, because it connects
			// to the proxy rather than the target.
			if (session.Proxy.Type!=ProxyType.None)
			{
				this.socket=new Socket(session.Proxy.RemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			}
			else
			{
				this.socket=new Socket(session.RemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			}

			// Binding happens here, before Connect, so the chosen local end point is the one the
			// connection uses.
			this.SocketOption.ApplyOptions();

			if (session.Proxy.Type!=ProxyType.None)
			{
				this.Socket.Connect(session.Proxy.RemoteEndPoint);
			}
			else
			{
				this.Socket.Connect(session.RemoteEndPoint);
			}

			InitializeConnection(session);
		}

		internal void InitializeConnection(TcpSession session)
		{
			this.connectTime=DateTime.Now;
			// When a proxy is used, this is the proxy's address, not the final target's.
			this.remoteEndPoint=this.Socket.RemoteEndPoint as System.Net.IPEndPoint;
			this.networkStream=new NetworkStream(this.socket);
			this.bufferstream = new PrefetchStream(this.networkStream);
			// Self-assignment pushes the stored receive timeout onto the socket through the
			// setter. This matters for sockets passed to the constructor, which skips
			// ApplyOptions.
			this.socketOption.ReceiveTimeout = this.socketOption.ReceiveTimeout;
			this.logstream = new TcpStreamWrapper(this, this.bufferstream);
			// The proxy handshake runs over logstream, so its bytes pass through the same wrapper
			// as later traffic. It finishes before StateChanged is raised.
			if (session!=null && session.Proxy.Type!=ProxyType.None)
			{
				ProxyHandler switchboard = null;
				switch (session.Proxy.Type)
				{
					case (ProxyType.Http):
					{
						switchboard = new HttpProxyHandler(session.Proxy);
						break;
					}
					case (ProxyType.Socks4):
					{
						switchboard = new Socks4ProxyHandler(session.Proxy);
						break;
					}
					case (ProxyType.Socks5):
					{
						switchboard = new Socks5ProxyHandler(session.Proxy);
						break;
					}
				}
				switchboard.Connect(this.logstream, session.RemoteEndPoint, this.Encoding);
			}
			this.NotifyStateChanged(this.State);
		}

		public virtual void Close()
		{
			Close(false);
		}

		public void Abort()
		{
			Close(true);
		}

		/// <summary>
		/// Locks on this, the same monitor the event accessors use. The socket null check makes a
		/// second Close or Abort do nothing.
		/// </summary>
		void Close(bool shutdownAbruptly)
		{
			lock (this)
			{
				if (socket!=null)
				{
					this.closeTime=DateTime.Now;
					if (this.sslStream!=null)
					{
						ShutdownSsl();
					}
					Socket dead = socket;
					// Clearing the field first makes Write and ReadAsync throw SocketException
					// 10057, not connected, from here on.
					socket=null;

					try
					{
						// Shutdown can fail if the peer has already disconnected; the error is
						// ignored so the close still completes.
						dead.Shutdown(SocketShutdown.Both);
					}
					catch (Exception)
					{
						;
					}

					if (!shutdownAbruptly)
					{
						// With linger off, Close returns at once while the system sends any
						// pending data in the background.
						LingerOption lingerOption = new LingerOption(false, 0);
						dead.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lingerOption);

						dead.Close();
					}
					else
					{
						// Linger on with a zero timeout discards unsent data and resets the
						// connection.
						LingerOption lingerOption = new LingerOption(true, 0);
						dead.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lingerOption);

						dead.Close();
					}

					// Clearing these makes State report Closed and GetStream return null.
					this.networkStream=null;
					this.logstream=null;
					NotifyStateChanged(this.State);

				}
			}
		}

		public virtual Stream GetStream()
		{
			return this.logstream;
		}

		/// <summary>
		/// Returns a view over the caller's buffer covering only the bytes read, or null when not
		/// connected or at end of stream.
		/// </summary>
		public Data Read(byte[] buffer, int offset, int count)
		{
			Stream stream;
			stream = GetStream();
			if (stream!=null)
			{
				count = GetStream().Read(buffer, offset, count);
				if (count > 0)
				{
					return new Data(buffer, offset, count, this.Encoding);
				}
			}
			return null;
		}

		public Data Read(byte[] buffer)
		{
			return Read(buffer, 0, buffer.Length);
		}

		public Data ReadToDelimiter(string delimiter)
		{
			string[] delimiters = new string[1];
			delimiters[0]=delimiter;
			return ReadToDelimiter(delimiters);
		}

		/// <summary>
		/// Reads one byte at a time so nothing past the delimiter is consumed. After each byte,
		/// only the last maxLength bytes are decoded and tested. The first delimiter in array order
		/// that matches wins and stays in the result. Example: with delimiters CR LF and "&gt;",
		/// input "ok" CR LF gives maxLength 2. After the fourth byte the tail matches CR LF, and
		/// four bytes are returned with that Delimiter.
		/// </summary>
		public Data ReadToDelimiter(string[] delimiters)
		{
			Data buffer;
			MemoryStream memoryStream;
			int data;
			int maxLength;
			byte[] bufferByteArray;
			string endString;

			memoryStream = new MemoryStream();
			try
			{
				data = GetStream().ReadByte();
				maxLength=0;
				foreach(string delimiter in delimiters)
				{
					maxLength=Math.Max(maxLength, delimiter.Length);
				}
				while (data!=-1)
				{
					memoryStream.WriteByte((byte)data);
					// GetBuffer avoids copying the growing stream on every byte; its array can be
					// longer than Length, so the tail is measured from Length.
					bufferByteArray=memoryStream.GetBuffer();
					endString =  Encoding.GetString(bufferByteArray, Math.Max(0, (int)memoryStream.Length - maxLength), Math.Min((int)memoryStream.Length, maxLength));
					foreach(string delimiter in delimiters)
					{
						if (endString.EndsWith(delimiter))
						{
							buffer = new Data(memoryStream.ToArray(), 0, (int)memoryStream.Length, this.Encoding, delimiter, DataDirection.In);
							return buffer;
						}
					}
					data = GetStream().ReadByte();
				}
				// Reaching end of stream without a match still hands back everything read, inside
				// the DataException.
				throw new DataException(new Data(memoryStream.ToArray(), 0, (int)memoryStream.Length, this.Encoding, null, DataDirection.In), "Socket closed without finding specified delimiter(s).", null);
			}
			catch (SystemException exception)
			{
				throw new DataException(new Data(memoryStream.ToArray(), 0, (int)memoryStream.Length, this.Encoding, null, DataDirection.In), "InnerException thrown before finding specified delimiter(s).", exception);
			}
		}

		/// <summary>
		/// The receive runs on the socket directly; worker and state travel together in UserToken.
		/// </summary>
		public void ReadAsync(byte[] buffer, int offset, int count, ReadAsyncCompleted worker, object state)
		{
			if (this.socket==null)
			{
				throw new SocketException(10057);
			}
			SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
			socketAsyncEventArgs.AcceptSocket = this.Socket;
			socketAsyncEventArgs.SetBuffer(buffer, offset, count);
			socketAsyncEventArgs.UserToken=new object[] { worker,state };
			socketAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(ReadCompleted);
			// ReceiveAsync returns false when it finished synchronously. Completed is then not
			// raised, so the handler is called here instead.
			if (!socketAsyncEventArgs.AcceptSocket.ReceiveAsync(socketAsyncEventArgs))
			{
				ReadCompleted(this, socketAsyncEventArgs);
			}
		}

		void ReadCompleted(object sender, SocketAsyncEventArgs e)
		{
			try
			{
				if (e.SocketError==SocketError.Success)
				{
					ReadAsyncCompleted worker = (e.UserToken as object[])[0] as ReadAsyncCompleted;
					object state = (e.UserToken as object[])[1];
					// Received bytes are pushed into the prefetch stream and read back through
					// GetStream, so they pass through the wrapper and any SslStream like a
					// blocking Read. The requested count bounds that read, not BytesTransferred.
					bufferstream.AppendPending(e.Buffer, e.Offset, e.BytesTransferred);
					Data data = this.Read(e.Buffer, e.Offset, e.Count);
					worker(this, data, state);
					e.Dispose();
				}
				else
				{
					// Any socket error closes the connection. OperationAborted, which a local
					// close produces, is not reported as an error.
					this.Close();
					if (e.SocketError!=SocketError.OperationAborted)
					{
						this.Marshal(new SocketException((int)e.SocketError));
					}
				}
			}
			catch (Exception exception)
			{
				// Exceptions, including those from worker, surface as Error events, since nothing
				// above this callback could catch them.
				this.Marshal(exception);
			}
		}

		/// <summary>
		/// Keeps reading until count bytes arrive or a read returns 0. With count 10, reads of 6
		/// then 4 return all 10 bytes; reads of 6 then 0 throw a DataException holding the 6 bytes.
		/// </summary>
		public Data ReadToCount(byte[] buffer, int offset, int count)
		{
			int bytesRemaining;
			int bufferOffset;
			int read;

			bytesRemaining=count;
			try
			{
				bufferOffset=offset;
				read = GetStream().Read(buffer, bufferOffset, bytesRemaining);
				bytesRemaining-=read;
				bufferOffset+=read;
				while (read!=0 && bytesRemaining > 0)
				{
					read = GetStream().Read(buffer, bufferOffset, bytesRemaining);
					bytesRemaining-=read;
					bufferOffset+=read;
				}
				if (bytesRemaining > 0)
				{
					throw new DataException(new Data(buffer, offset, count-bytesRemaining),"Socket closed without filling data buffer with required data.", null);
				}
				return new Data(buffer, offset, count);
			}
			catch (SystemException exception)
			{
				throw new DataException(new Data(buffer, offset, count-bytesRemaining),"InnerException thrown before filling data buffer with required data.", exception);
			}
		}

		/// <summary>
		/// Blocks until the peer closes, gathering 1024-byte chunks. Returns null when the stream
		/// ends before any byte arrives.
		/// </summary>
		public Data ReadToEnd()
		{
			MemoryStream memory= new MemoryStream();
			try
			{
				byte[] buffer = new byte[1024];
				int read = GetStream().Read(buffer, 0, buffer.Length);
				if (read==0)
				{
					return null;
				}
				while (read!=0) //block until socket closed
				{
					memory.Write(buffer, 0, read);
					read = GetStream().Read(buffer, 0, buffer.Length);
				}
				return new Data(memory.ToArray(), 0, (int)memory.Length, this.Encoding);
			}
			catch (Exception exception)
			{
				throw new DataException(new Data(memory.ToArray(), 0, (int)memory.Length, this.Encoding),"InnerException thrown before closing.", exception);
			}
		}

		public void Write(byte[] buffer)
		{
			Write(buffer, 0, buffer.Length);
		}

		public void Write(string data)
		{
			Write(this.Encoding.GetBytes(data));
		}

		/// <summary>
		/// Writes through GetStream, so data passes through the wrapper and is encrypted while SSL
		/// is active.
		/// </summary>
		public void Write(byte[] buffer, int offset, int count)
		{
			if (this.socket==null)
			{
				throw new SocketException(10057);
			}
			GetStream().Write(buffer, offset, count);
		}
	}
}
