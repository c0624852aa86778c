namespace Briderix.Emulation
{
	/// <summary>
	/// Common base of the terminal session components, Telnet and Rlogin.
	/// </summary>
	public class PtyBase: TcpBase
	{
		internal PtyBase()
		{
		}
	}
}
