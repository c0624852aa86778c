using System;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;

namespace Briderix.Emulation
{
	/// <summary>
	/// Structure to describe a TCP connection configuration, including an optional proxy.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TcpSession : Session
	{
		/// <summary>
		/// Default constructor - sets properties to default values
		/// </summary>
		public TcpSession()
		{
		} // End TcpSession

		/// <summary>
		/// Creates a Session object from the specified remote IPEndPoint.
		/// </summary>
		/// <param name="remoteEP">Remote IPEndPoint for the connection</param>
		public TcpSession( IPEndPoint remoteEP )
			: base( remoteEP )
		{
		} // End TcpSession

		/// <summary>
		/// Never null by default, so the designer can always expand it.
		/// </summary>
		Proxy proxy = new Proxy();
		/// <summary>
		/// Gets or sets the optional Proxy configuration
		/// </summary>
		[Category( "Design" )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Defines the optional server proxy configuration.")]
		public Proxy Proxy
		{
			get
			{
				return( this.proxy );
			}
			set
			{
				this.proxy = value;
			}
		} // End Proxy
	}
} // End of namespace
