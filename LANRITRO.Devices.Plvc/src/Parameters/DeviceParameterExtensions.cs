/*
 * Null-safe accessors for DeviceParameter. Each method uses the ?. operator, so a null parameter
 * yields null instead of throwing. A parameter that is present yields its property value as it
 * stands.
 */
namespace LANRITRO.Devices.Plvc.Parameters
{
	public static class DeviceParameterExtensions
	{
		/// <summary>
		/// The int? return lets a null parameter map to null; otherwise the AJ71_Index value is
		/// passed through.
		/// </summary>
		public static int? TryGetAj71Index(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.AJ71_Index;
		}
		public static int? TryGetChannel(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.Channel;
		}
		public static string TryGetParamName(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.ParamName;
		}
		public static string TryGetParamGroup(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.ParamGroup;
		}

		public static string TryGetParamType(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.ParamType;
		}
		public static string TryGetPinAssignment(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.PinAssignment;
		}
		public static int? TryGetTimeout(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.Timeout;
		}
		public static string TryGetConverter(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.Converter;
		}
		/// <summary>
		/// Results typed as object are returned as stored, and callers must cast them themselves.
		/// </summary>
		public static object TryGetConverterParameter(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.ConverterParameter;
		}
		public static object TryGetUnit(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.Unit;
		}
		/// <summary>
		/// Reads the property Min, not a MinValue member; TryGetMaxValue likewise reads Max.
		/// </summary>
		public static int? TryGetMinValue(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.Min;
		}
		public static int? TryGetMaxValue(this DeviceParameter deviceParameter)
		{
			return deviceParameter?.Max;
		}
	}
}
