using System;
using System.Globalization;
using System.Net;

namespace LANRITRO.Base
{
	/// <summary>
	/// Facts about the machine, the user and the process, read when asked for.
	/// </summary>
	public static class SystemInformation
	{
		public static string ComputerName => Environment.MachineName;
		public static string OSVersion => Environment.OSVersion.VersionString;
		public static string ServicePack => Environment.OSVersion.ServicePack;
		public static string DNSHostName => Dns.GetHostName();

		/// <summary>
		/// True for a 32-bit process on a 64-bit system.
		/// </summary>
		public static bool IsOsWow64 => Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;

		public static string UserName => Environment.UserName;
		public static string UICulture => CultureInfo.CurrentUICulture.Name;

		/// <summary>
		/// The folder the program was started from.
		/// </summary>
		public static string Path => AppContext.BaseDirectory;

		public static int ProcessorCount => Environment.ProcessorCount;
		public static int PageSize => Environment.SystemPageSize;
	}
}
