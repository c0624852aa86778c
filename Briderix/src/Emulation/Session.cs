using System;
using System.Net;
using System.ComponentModel;

namespace Briderix.Emulation
{
	/// <summary>
	/// Structure to describe a connnection configuration. You can Create a Session object and then use it to
	/// configure a connection.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Session
	{
		/// <summary>
		/// Default constructor - sets properties to default values
		/// </summary>
		public Session()
		{
			this.localEndPoint = new IPEndPoint();
			this.remoteEndPoint = new IPEndPoint();
		} // End Session

		/// <summary>
		/// Creates a Session object from the specified remote IPEndPoint.
		/// </summary>
		/// <param name="remoteEP">Remote IPEndPoint for the connection</param>
		public Session( IPEndPoint remoteEP )
		{
			this.remoteEndPoint = remoteEP;
			// The local endpoint takes its address family from the remote one.
			this.localEndPoint = new IPEndPoint( this.remoteEndPoint.AddressFamily );
		} // End Session

		IPEndPoint remoteEndPoint;
		IPEndPoint localEndPoint;

		/// <summary>
		/// Gets or sets the IPEndpoint.
		/// </summary>
		[Description( "IPEndPoint of the remote server to connect to." )]
		[DefaultValue( "0.0.0.0:0" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public IPEndPoint RemoteEndPoint
		{
			get
			{
				return this.remoteEndPoint;
			}
			set
			{
				this.remoteEndPoint = value;
			}
		} // End RemoteEndPoint

		/// <summary>
		/// Get or set the local endpoint
		/// </summary>
		[DefaultValue( "0.0.0.0:0" )]
		[Description( "Local IPEndPoint to bind to." )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public IPEndPoint LocalEndPoint
		{
			get
			{
				return( this.localEndPoint );
			}
			set
			{
				this.localEndPoint = value;
			}
		} // End LocalEndPoint
	} // End of class Session
} // End of namespace
