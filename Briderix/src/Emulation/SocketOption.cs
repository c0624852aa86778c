/*
 * Holds socket settings for a component both before a socket exists and while one is live. Each
 * property reads from the owner's socket when there is one, and otherwise from its stored field.
 * Each setter stores the value and also pushes it to the socket if present. ApplyOptions must run
 * after the owner creates its socket and before it connects. It replays the stored values onto the
 * new socket and binds the local end point.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;

namespace Briderix.Emulation
{
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SocketOption
	{
		internal SocketBase owner;
		int sendTimeout;
		bool reuseAddress;
		bool exclusiveAddressUse = false;
		internal int receiveTimeout;
		int receiveBufferSize=32768;
		int sendBufferSize=8192;
		/// <summary>
		/// The unqualified IPEndPoint here resolves to the type in this namespace, not
		/// System.Net's, which is why it can carry a port Range.
		/// </summary>
		internal System.Net.IPEndPoint localEndPoint= new IPEndPoint();

		internal SocketOption(SocketBase owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Re-assigning each field through its own property sends it to the socket created just
		/// before this call.
		/// </summary>
		internal void ApplyOptions()
		{
			this.ReceiveBufferSize = receiveBufferSize;
			this.SendTimeout = sendTimeout;
			this.SendBufferSize = sendBufferSize;
			this.ExclusiveAddressUse = exclusiveAddressUse;
			this.ReuseAddress = reuseAddress;
			this.ReceiveTimeout = receiveTimeout;

			// Port range example: Port 5000 with Range 2 tries 5000, 5001 and 5002 in turn and
			// keeps the first that binds. An end point without a Range tries only its own Port.
			int port = localEndPoint.Port;
			if (localEndPoint is IPEndPoint)
			{
				port+=(localEndPoint as IPEndPoint).Range;
			}
			for (int p = localEndPoint.Port; p <= port; p++)
			{
				try
				{
					this.owner.Socket.Bind(new IPEndPoint(localEndPoint.Address,p));
				}
				catch (Exception exception)
				{
					// Only a failure on the last port is thrown; failures on earlier ports move on
					// to the next one.
					if (p==port)
					{
						throw exception;
					}
					continue;
				}
				break;
			}
		}

		[Description("Local IPEndPoint to bind to; a Briderix IPEndPoint with a Range tries each port up to Port + Range.")]
		public System.Net.IPEndPoint LocalEndPoint
		{
			get
			{
				return localEndPoint;
			}
			set
			{
				localEndPoint=value;
			}
		}

		[Description("When set to true, forbids multiple socket bindings to the same address.")]
		[DefaultValue(false)]
		public bool ExclusiveAddressUse
		{
			get
			{
				// With a socket present the live value is returned; the stored field is used only
				// while no socket exists.
				if (owner.socket!=null)
				{
					return this.owner.socket.ExclusiveAddressUse;
				}
				return exclusiveAddressUse;
			}
			set
			{
				// The field is set first so the value is kept for ApplyOptions to apply to the
				// next socket.
				exclusiveAddressUse=value;
				if (owner.socket!=null)
				{
					this.owner.socket.ExclusiveAddressUse=value;
				}
			}
		}

		[Description("Gets or sets the size of the system receive buffer.")]
		[DefaultValue(32768)]
		public int ReceiveBufferSize
		{
			get
			{
				if (owner.socket!=null)
				{
					return (int)this.owner.socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer);
				}
				return receiveBufferSize;
			}
			set
			{
				receiveBufferSize=value;
				if (owner.socket!=null)
				{
					this.owner.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, receiveBufferSize);
				}
			}
		}

		[Description("Gets or sets the number of milliseconds that a socket Receive method will block before throwing a SocketException.")]
		[DefaultValue(0)]
		public virtual int ReceiveTimeout
		{
			get
			{
				if (owner.socket!=null)
				{
					return (int)this.owner.socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout);
				}
				return receiveTimeout;
			}
			set
			{
				receiveTimeout=value;
				if (owner.socket!=null)
				{
					this.owner.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, receiveTimeout);
				}
			}
		}

		[Description("When set to true, allows multiple socket bindings to the same address.")]
		[DefaultValue(false)]
		public bool ReuseAddress
		{
			get
			{
				if (owner.socket!=null)
				{
					// The option comes back as an int, and any nonzero value means enabled.
					return (int)this.owner.socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress) != 0;
				}
				return reuseAddress;
			}
			set
			{
				reuseAddress=value;
				if (owner.socket!=null)
				{
					this.owner.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, reuseAddress);
				}
			}
		}

		[Description("Gets or sets the size of the system send buffer.")]
		[DefaultValue(8192)]
		public int SendBufferSize
		{
			get
			{
				if (owner.socket!=null)
				{
					return (int)this.owner.socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer);
				}
				return sendBufferSize;
			}
			set
			{
				sendBufferSize=value;
				if (owner.socket!=null)
				{
					this.owner.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, sendBufferSize);
				}
			}
		}

		[Description("Gets or sets the number of milli-seconds that a socket Send method will block before throwing a SocketException.")]
		[DefaultValue(0)]
		public int SendTimeout
		{
			get
			{
				if (owner.socket!=null)
				{
					return (int)this.owner.socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout);
				}
				return sendTimeout;
			}
			set
			{
				sendTimeout=value;
				if (owner.socket!=null)
				{
					this.owner.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, sendTimeout);
				}
			}
		}
	}
}
