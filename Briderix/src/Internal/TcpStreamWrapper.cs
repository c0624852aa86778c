using System;
using System.IO;
using System.Net.Sockets;

namespace Briderix.Internal
{
	/// <summary>
	/// The TcpStreamWrapper wraps the connection's stream and reports data read and written.
	/// </summary>
	class TcpStreamWrapper : WrappedStream
	{
		readonly Briderix.Emulation.TcpBase TcpBase;
		internal TcpStreamWrapper( Briderix.Emulation.TcpBase tcpBase,Stream innerStream )
			: base( innerStream )
		{
			TcpBase= tcpBase;
		} // End TcpStreamWrapper

		/// <summary>
		/// Read from the TCP stream. End of stream and exceptions close the connection.
		/// </summary>
		/// <returns>0 at end of stream, otherwise bytes read.</returns>
		public override int Read( byte[] buffer,int offset,int count )
		{
			// After the socket is gone, reads report end of stream instead of failing.
			if( TcpBase.Socket == null )
			{
				return( 0 );
			}
			int dataRead = 0;
			try
			{
				dataRead = baseStream.Read( buffer,offset,count );
				if( dataRead > 0 )
				{
					TcpBase.NotifyLog( new Briderix.Emulation.Data( buffer,offset,dataRead,TcpBase.Encoding,null,Briderix.Emulation.DataDirection.In ),true );
				}
				if( dataRead == 0 )
				{
					// A zero-byte read is end of stream and closes the whole connection.
					Close();
				}
				return( dataRead );
			}
			catch( Exception e )
			{
				if( e.InnerException is SocketException )
				{
					SocketException se = e.InnerException as SocketException;
					if( se.SocketErrorCode == SocketError.TimedOut )
					{
						// After a timeout the socket is switched to nonblocking and back, and the
						// exception is still rethrown below.
						TcpBase.Socket.Blocking = false;
						TcpBase.Socket.Blocking = true;
					}
					else if( se.SocketErrorCode == SocketError.Interrupted )
					{
						// An interrupted read is reported as end of stream without closing.
						return( 0 );
					}
					else
					{
						Close();
					}
				}
				else
				{
					Close();
				}
				throw( e );
			}
		}

		/// <summary>
		/// Write to the TCP stream.
		/// </summary>
		public override void Write( byte[] buffer,int offset,int count )
		{
			// Listeners are told about the data before it is sent.
			TcpBase.NotifyLog( new Briderix.Emulation.Data( buffer,offset,count,TcpBase.Encoding,null,Briderix.Emulation.DataDirection.Out ),true );
			baseStream.Write( buffer,offset,count );
		} // End Write

		/// <summary>
		/// Shortcut to Close method
		/// </summary>
		public override void Close()
		{
			// Closing the stream closes the whole TcpBase connection.
			TcpBase.Close();
		} // End Close
	} // End TcpStreamWrapper
} // End of namepace
