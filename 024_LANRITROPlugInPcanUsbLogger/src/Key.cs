namespace LANRITRO.PlugIn.PcanUsbLogger
{
	public class Key
	{
		public Key() { }

		/// <summary>
		/// Key names shared for the export and reset messages.
		/// </summary>
		public static string LoggerCanExport = "LoggerCanExport";
		public static string LoggerCanReset = "LoggerCanReset";
	}
}
