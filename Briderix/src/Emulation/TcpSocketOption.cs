using System;
using System.Net.Sockets;
using System.ComponentModel;
using System.Text;

namespace Briderix.Emulation
{
	/// <summary>
	/// TCP-specific socket options, including keepalive timing, Nagle and out-of-band settings.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class TcpSocketOption : SocketOption
	{
		internal TcpSocketOption( SocketBase componentBase )
			:base( componentBase )
		{
		} // End TcpSocketOption

		bool noDelay = false;
		bool outOfBandInline	= false;

		/// <summary>
		/// Default idle time 7200000 ms, which is two hours.
		/// </summary>
		int keepAliveTimeMilli = 7200000;
		int keepAliveIntervalMilli = 1000;

		/// <summary>
		/// The connection idle time in milliseconds before TCP will begin sending keepalives.
		/// </summary>
		[DefaultValue( 7200000 )]
		[Description( "The connection idle time in milliseconds before TCP will begin sending keepalives.")]
		public int KeepAliveTime
		{
			get
			{
				return( this.keepAliveTimeMilli );
			}
			set
			{
				this.keepAliveTimeMilli = value;
				if( owner.Socket != null )
				{
					this.SetKeepAliveValues( owner.Socket );
				}
			}
		} // End KeepAliveTime

		/// <summary>
		/// The time in milliseconds between retransmission of keepalives once the KeepAliveTime has expired.
		/// </summary>
		[DefaultValue( 1000 )]
		[Description( "The time in milliseconds between retransmission of keepalives once the KeepAliveTime has expired." )]
		public int KeepAliveInterval
		{
			get
			{
				return( this.keepAliveIntervalMilli );
			}
			set
			{
				this.keepAliveIntervalMilli = value;
				if( owner.Socket != null )
				{
					this.SetKeepAliveValues( owner.Socket );
				}
			}
		} // End KeepAliveInterval

		void SetKeepAliveValues( Socket socket )
		{
			byte[] InValue = new byte[12];
			// Three 32-bit values for the KeepAliveValues ioctl: on/off flag, time, interval. A
			// time of 0 turns keepalive off.
			uint[] keepAliveValues = { (uint)( this.keepAliveTimeMilli == 0 ? 0 : 1 ),
								 (uint)this.keepAliveTimeMilli,
								 (uint)this.keepAliveIntervalMilli };

			for( int i = 0; i < keepAliveValues.Length; i++ )
			{
				// Writes each value in little-endian order, four bytes per value; for example 1000
				// becomes E8 03 00 00.
				InValue[i * 4 + 3] = (byte)( ( keepAliveValues[i] >> 24 ) & 0xFF );
				InValue[i * 4 + 2] = (byte)( ( keepAliveValues[i] >> 16 ) & 0xFF );
				InValue[i * 4 + 1] = (byte)( ( keepAliveValues[i] >> 8 ) & 0xFF );
				InValue[i * 4 + 0] = (byte)( ( keepAliveValues[i] >> 0 ) & 0xFF );
			}
			byte[] OutValue = System.BitConverter.GetBytes( (uint)0 );
			socket.IOControl( IOControlCode.KeepAliveValues, InValue, OutValue );
		} // End SetKeepAliveValues

		/// <summary>
		/// Load local vars into socket. All errors are thrown after all settings are
		/// made. First exception wins...
		/// </summary>
		internal void ApplyOptions()
		{
			// A keepalive failure is held back so the remaining options are still applied, then
			// rethrown at the end.
			Exception e = null;
			try
			{
				KeepAliveTime = keepAliveTimeMilli;
			}
			catch( Exception ex )
			{
				e = ex;
			}
			NoDelay = noDelay;
			OutOfBandInline = this.outOfBandInline;

			base.ApplyOptions();

			if( e != null )
			{
				throw( e );
			}
		} // End ApplyOptions

		/// <summary>
		/// Disables the Nagle algorithm for sending buffered data.
		/// </summary>
		[Description( "Gets or sets a value the disables the use of Nagle's algorithm so that data is sent immediately." )]
		[DefaultValue( false )]
		public bool NoDelay
		{
			get
			{
				if( owner.Socket != null )
				{
					return( Convert.ToBoolean( owner.Socket.GetSocketOption( SocketOptionLevel.Tcp,SocketOptionName.Debug ) ) );
				}
				else
				{
					return( this.noDelay );
				}
			}
			set
			{
				this.noDelay = value;
				if( owner.Socket != null )
				{
					owner.Socket.SetSocketOption( SocketOptionLevel.Tcp,SocketOptionName.Debug,Convert.ToByte( this.noDelay ) );
				}
			}
		} // End of NoDelay

		/// <summary>
		/// Enables Out-of-band (urgent) data to be read in the regular/in-line stream.
		/// </summary>
		[Description( "Gets or sets a value that indicates whether out-of-band (urgent) data will be read as normal in-line data." )]
		[DefaultValue( false )]
		public bool OutOfBandInline
		{
			get
			{
				if( owner.Socket != null )
				{
					return( Convert.ToBoolean( owner.Socket.GetSocketOption( SocketOptionLevel.Socket, SocketOptionName.OutOfBandInline ) ) );
				}
				else
				{
					return( this.outOfBandInline );
				}
			}
			set
			{
				this.outOfBandInline = value;
				if( owner.Socket != null )
				{
					owner.Socket.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.OutOfBandInline,Convert.ToByte( this.outOfBandInline ) );
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of milliseconds that a socket Receive method will block.
		/// </summary>
		[DefaultValue( 0 )]
		[Description( "Gets or sets the number of milliseconds that a socket Receive method will block before throwing a SocketException.")]
		public override int ReceiveTimeout
		{
			get
			{
				return( this.receiveTimeout );
			}
			set
			{
				this.receiveTimeout = value;
				// Zero or a negative value means no timeout, written as -1 on the stream.
				if( ( (TcpBase) owner ).NetworkStream != null )
				{
					( (TcpBase) owner ).NetworkStream.ReadTimeout = ( this.receiveTimeout <= 0 ? -1 : receiveTimeout );
				}
			}
		} // End ReceiveTimeout
	}
} // End of namespace
