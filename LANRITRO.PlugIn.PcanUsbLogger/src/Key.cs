namespace LANRITRO.PlugIn.PcanUsbLogger
{
	/// <summary>
	/// The keys of LANRITRO.Base.Key and those of the logger's own dictionaries.
	/// </summary>
	public class Key : LANRITRO.Base.Key
	{
		public Key() { }

		/// <summary>
		/// Key names shared for the export and reset messages.
		/// </summary>
		public static string LoggerCanExport = "LoggerCanExport";
		public static string LoggerCanReset = "LoggerCanReset";

		/// <summary>
		/// A CAN message as the logger keeps it: the end point it came from, its type, its time in
		/// milliseconds on the adapter and the time the logger took it.
		/// </summary>
		public static string IdIoEndPoint = "IdIoEndPoint";
		public static string TimestampMillis = "TimestampMillis";
		public static string DateTimeDataIn = "DateTimeDataIn";
		public static string IsConnected = "IsConnected";

		/// <summary>
		/// An AJ71 frame as the logger lists it: its header counter, the address and addresses it
		/// names, its bytes, its values and its speed.
		/// </summary>
		public static string Counter = "Counter";
		public static string Address = "Address";
		public static string Addresses = "Addresses";
		public static string Bytes = "Bytes";
		public static string Data = "Data";
		public static string Speed = "Speed";
	}
}
