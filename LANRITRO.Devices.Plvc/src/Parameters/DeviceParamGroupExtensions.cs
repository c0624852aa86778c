/*
 * Static container for DeviceParamGroup extension methods; it declares no members.
 */
namespace LANRITRO.Devices.Plvc.Parameters
{
	public static class DeviceParamGroupExtensions
	{

	}
}
