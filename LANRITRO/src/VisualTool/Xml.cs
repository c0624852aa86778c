namespace LANRITRO.Xml
{
	using System.Xml.Linq;
	using LANRITRO.UI;

	/// <summary>
	/// The commands the program itself handles, under the keys the menus send them with.
	/// </summary>
	public static class XmlCommandType
	{
		/// <summary>Look for PLVCs on a PCAN-USB adapter.</summary>
		public static readonly string DevicesScanStart = Key.Command.ScanForDevicesPlvcCan;

		/// <summary>Look for the serial ports.</summary>
		public static readonly string IoHwScanStart = Key.Command.ScanForIoEndpointsSerial;
	}

	public static class Element
	{
		/// <summary>
		/// The text of the element's child of the name, else of its attribute of the name, else null.
		/// </summary>
		public static object ValueOf(XElement element, string name) => element.Element(name)?.Value ?? element.Attribute(name)?.Value;
	}
}
