using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Briderix.Emulation
{
	/// <summary>
	/// Executes commands on a remote host using the rsh protocol.
	/// </summary>
	[Description( "The Rsh Component integrates event handling, Stream support, and a concise object model for on-line communications" )]
	[ToolboxItem( true )]
	[LicenseProvider( typeof( System.ComponentModel.LicenseProvider ) )]
	public class Rsh : TcpBase
	{
		/// <summary>
		/// The default port for RSH
		/// </summary>
		public const int DefaultPort = 514;

		/// <summary>
		/// Create a Rsh object and bind its events
		/// </summary>
		public Rsh()
			:this( null )
		{
		} // End Rsh

		/// <summary>
		/// Create a Rsh object, bind events, and add it to the container collection
		/// </summary>
		/// <param name="container">The container component</param>
		public Rsh( System.ComponentModel.IContainer container )
		{
			Encryption.LicenseHelper.CheckLicense( typeof( Rsh ) );
			if( container != null )
			{
				container.Add( this );
			}
			// Binds the local end to port 512, with 511 passed as a further IPEndPoint argument.
			this.SocketOption.LocalEndPoint = new IPEndPoint( IPAddress.Any,512,511 );
		} // End Rsh

		/// <summary>
		/// Connect to a remote host's default port using all defaults
		/// </summary>
		/// <param name="hostNameOrAddress">Host name or IP address</param>
		public void Connect( string hostNameOrAddress )
		{
			Connect( new TcpSession( new IPEndPoint( hostNameOrAddress,Rsh.DefaultPort ) )
				{ LocalEndPoint=this.SocketOption.LocalEndPoint as IPEndPoint } );
		} // End Connect

		/// <summary>
		/// Execute a command on a Unix system with the optional login information
		/// </summary>
		/// <param name="username">The user the command should be run as</param>
		/// <param name="command">The command to run on the server</param>
		public void Execute( string username,string command )
		{
			Execute( username,command,username );
		}

		/// <summary>
		/// Execute a command on a Unix system with the optional login information
		/// </summary>
		/// <param name="username">The user the command should be run as</param>
		/// <param name="command">The command to run on the server</param>
		/// <param name="clientUsername">The client user</param>
		public void Execute( string username,string command,string clientUsername )
		{
			int i = 0;
			// Each length is counted in characters, so the layout assumes the encoding gives one
			// byte per character.
			byte[] bytes = new byte[4 + clientUsername.Length + username.Length + command.Length];
			// The layout is an empty field, then the client user, the user and the command, each
			// ending in a 0 byte.
			bytes[i++] = (byte)0;
			Array.Copy( Encoding.GetBytes( clientUsername ),0,bytes,i,clientUsername.Length );
			i += clientUsername.Length;
			bytes[i++] = (byte)0;
			Array.Copy( Encoding.GetBytes( username ),0,bytes,i,username.Length );
			i += username.Length;
			bytes[i++] = (byte)0;
			Array.Copy( Encoding.GetBytes( command ),0,bytes,i,command.Length );
			i += command.Length;
			bytes[i++] = (byte)0;
			this.Write( bytes );
			// Blocks for the one-byte reply: 0 means accepted, 1 means an error message follows.
			int ret = this.GetStream().Read( bytes,0,1 ); // special dispensation - we want to wait here, data or no.
			if( ret == 0 )
			{
				throw new IOException( "Connection dropped by server with no error code" );
			}
			if( bytes[0] == 1 )
			{
				throw ( new IOException( this.ReadToEnd().ToString() ) );
			}
		} // End Execute

		/// <summary>
		/// Queue the state and callback. The callback is eventually invoked with the state.
		/// </summary>
		/// <param name="worker">WaitCallback to invoke</param>
		/// <param name="state">Object state to support the worker</param>
		public void Start( WaitCallback worker,object state )
		{
			// The state is wrapped in an array so InvokeCall can pass Arguments[0] to the
			// worker.
			ThreadPool.QueueUserWorkItem( new WaitCallback( InvokeSafely ),new ComponentBase.PendingCall( worker,new object[] { state } ) );
		} // End Start

		/// <summary>
		/// Callback to effect thread-start from Start
		/// </summary>
		/// <param name="stateObject"></param>
		internal override void InvokeCall( ComponentBase.PendingCall stateObject )
		{
			( stateObject.Target as WaitCallback ).Invoke( stateObject.Arguments[0] );
		} // End InvokeCall
	}
} // End of namesspace
