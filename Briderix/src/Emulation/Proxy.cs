using System;
using System.ComponentModel;

namespace Briderix.Emulation
{
	/// <summary>
	/// Describes the optional proxy a TcpSession connects through: its kind and where it listens.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Proxy
	{
		ProxyType type = ProxyType.None;
		IPEndPoint remoteEndPoint = new IPEndPoint();

		/// <summary>
		/// Gets or sets the kind of proxy; None connects directly.
		/// </summary>
		[Description( "The kind of proxy to connect through (None connects directly)." )]
		[DefaultValue( ProxyType.None )]
		public ProxyType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		} // End Type

		/// <summary>
		/// Gets or sets the IPEndPoint of the proxy server.
		/// </summary>
		[Description( "IPEndPoint of the proxy server." )]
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
	} // End of class Proxy
} // End of namespace
