/*
 * Holds the socket shared by TCP components; the field is internal so option and connection code
 * can reach it directly.
 */
using System.ComponentModel;
using System.Net.Sockets;


namespace Briderix.Emulation
{
	public class SocketBase: ComponentBase
	{
		internal Socket socket;

		internal SocketBase()
		{
		}

		[Browsable(false)]
		public Socket Socket
		{
			get
			{
				return this.socket;
			}
		}
	}
}
