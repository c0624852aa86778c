using System;
using System.ComponentModel;
using Briderix.Emulation;

namespace Briderix.Example
{
	/// <summary>
	/// Opens a Telnet session the way an application does: create the component, connect to the
	/// host given as the first argument (localhost by default) and show the text up to the login
	/// prompt. The component checks its licence when it is created; without one it is refused.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			string host = args.Length > 0 ? args[0] : "localhost";
			try
			{
				using (Telnet telnet = new Telnet())
				{
					telnet.Connect(host);
					Console.WriteLine(telnet.ReadToDelimiter("login:"));
				}
				return 0;
			}
			catch (LicenseException exception)
			{
				Console.WriteLine("Telnet refused: " + exception.Message);
				return 1;
			}
		}
	}
}
