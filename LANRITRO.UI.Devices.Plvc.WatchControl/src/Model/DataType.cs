namespace LANRITRO.UI.Devices.Plvc.WatchControl.Model
{
	/// <summary>
	/// The kind of a parameter's value.
	/// </summary>
	public enum DataType
	{
		Undefined,
		Bool,
		Integer,
		UInteger,
		Float,
		String,
	}
}
