using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Briderix.Emulation;

namespace Briderix.Internal
{
	/// <summary>
	/// Opens the tunnel through a proxy on a stream that is already connected to the proxy, so that
	/// the stream then reaches the remote end point. A refusal throws a ProtocolException.
	/// </summary>
	internal abstract class ProxyHandler
	{
		protected readonly Proxy proxy;

		internal ProxyHandler( Proxy proxy )
		{
			this.proxy = proxy;
		}

		internal abstract void Connect( Stream stream,Briderix.Emulation.IPEndPoint remoteEndPoint,Encoding encoding );

		/// <summary>
		/// Reads exactly count bytes, so no byte of the tunnelled data is taken.
		/// </summary>
		protected static byte[] ReadExactly( Stream stream,int count )
		{
			byte[] buffer = new byte[ count ];
			for( int read = 0; read < count; )
			{
				int n = stream.Read( buffer,read,count - read );
				if( n == 0 )
				{
					throw new ProtocolException( "The proxy closed the connection during the handshake." );
				}
				read += n;
			}
			return buffer;
		}
	}

	/// <summary>
	/// HTTP proxy: CONNECT host:port, then a status line of 200 and the header lines.
	/// </summary>
	internal class HttpProxyHandler : ProxyHandler
	{
		internal HttpProxyHandler( Proxy proxy ) : base( proxy )
		{
		}

		internal override void Connect( Stream stream,Briderix.Emulation.IPEndPoint remoteEndPoint,Encoding encoding )
		{
			string host = remoteEndPoint.HostNameOrAddress;
			if( host == string.Empty )
			{
				host = remoteEndPoint.AddressFamily == AddressFamily.InterNetworkV6 ? "[" + remoteEndPoint.Address + "]" : remoteEndPoint.Address.ToString();
			}
			string target = host + ":" + remoteEndPoint.Port;
			byte[] request = encoding.GetBytes( "CONNECT " + target + " HTTP/1.0\r\nHost: " + target + "\r\n\r\n" );
			stream.Write( request,0,request.Length );

			string status = ReadLine( stream,encoding );
			string[] parts = status.Split( ' ' );
			if( parts.Length < 2 || !parts[0].StartsWith( "HTTP/" ) || parts[1] != "200" )
			{
				throw new ProtocolException( "The HTTP proxy refused the connection: " + status );
			}
			while( ReadLine( stream,encoding ).Length > 0 )
			{
			}
		}

		static string ReadLine( Stream stream,Encoding encoding )
		{
			MemoryStream line = new MemoryStream();
			int b = ReadExactly( stream,1 )[0];
			while( b != '\n' )
			{
				if( b != '\r' )
				{
					line.WriteByte( (byte)b );
				}
				b = ReadExactly( stream,1 )[0];
			}
			return encoding.GetString( line.ToArray() );
		}
	}

	/// <summary>
	/// SOCKS4 proxy: CONNECT to an IPv4 address with an empty user id; reply code 90 grants it.
	/// </summary>
	internal class Socks4ProxyHandler : ProxyHandler
	{
		internal Socks4ProxyHandler( Proxy proxy ) : base( proxy )
		{
		}

		internal override void Connect( Stream stream,Briderix.Emulation.IPEndPoint remoteEndPoint,Encoding encoding )
		{
			if( remoteEndPoint.AddressFamily != AddressFamily.InterNetwork )
			{
				throw new ProtocolException( "A SOCKS4 proxy reaches IPv4 addresses only." );
			}
			byte[] request = new byte[ 9 ];
			request[0] = 4;
			request[1] = 1;
			request[2] = (byte)( remoteEndPoint.Port >> 8 );
			request[3] = (byte)remoteEndPoint.Port;
			Array.Copy( remoteEndPoint.Address.GetAddressBytes(),0,request,4,4 );
			stream.Write( request,0,request.Length );

			byte[] reply = ReadExactly( stream,8 );
			if( reply[1] != 90 )
			{
				throw new ProtocolException( "The SOCKS4 proxy refused the connection (code " + reply[1] + ")." );
			}
		}
	}

	/// <summary>
	/// SOCKS5 proxy without authentication: CONNECT to an IPv4 or IPv6 address; reply code 0 grants
	/// it.
	/// </summary>
	internal class Socks5ProxyHandler : ProxyHandler
	{
		internal Socks5ProxyHandler( Proxy proxy ) : base( proxy )
		{
		}

		internal override void Connect( Stream stream,Briderix.Emulation.IPEndPoint remoteEndPoint,Encoding encoding )
		{
			stream.Write( new byte[] { 5,1,0 },0,3 );
			byte[] method = ReadExactly( stream,2 );
			if( method[0] != 5 || method[1] != 0 )
			{
				throw new ProtocolException( "The SOCKS5 proxy accepts no connection without authentication." );
			}

			byte[] address = remoteEndPoint.Address.GetAddressBytes();
			byte[] request = new byte[ 6 + address.Length ];
			request[0] = 5;
			request[1] = 1;
			request[3] = (byte)( address.Length == 4 ? 1 : 4 );
			Array.Copy( address,0,request,4,address.Length );
			request[ 4 + address.Length ] = (byte)( remoteEndPoint.Port >> 8 );
			request[ 5 + address.Length ] = (byte)remoteEndPoint.Port;
			stream.Write( request,0,request.Length );

			byte[] reply = ReadExactly( stream,4 );
			if( reply[1] != 0 )
			{
				throw new ProtocolException( "The SOCKS5 proxy refused the connection (code " + reply[1] + ")." );
			}
			// The bound address (IPv4, name with its length byte, or IPv6) and port follow.
			int boundLength = reply[3] == 1 ? 4 : reply[3] == 4 ? 16 : ReadExactly( stream,1 )[0];
			ReadExactly( stream,boundLength + 2 );
		}
	}
}
