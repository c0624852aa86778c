using LANRITRO.Base;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;

namespace LANRITRO.Devices.Plvc.Parameters
{
	/// <summary>
	/// Interface that provides the DisplayName in German.
	/// </summary>
	public interface IHasDisplayNameDeDe { string DisplayNameDeDe { get; } }

	/// <summary>
	/// Interface that provides the Tooltip in German.
	/// </summary>
	public interface IHasTooltipDeDe { string TooltipDeDe { get; } }

	/// <summary>
	/// Interface that provides the DisplayName in English (US).
	/// </summary>
	public interface IHasDisplayNameEnUs { string DisplayNameEnUs { get; } }

	/// <summary>
	/// Interface that provides the Tooltip in English (US).
	/// </summary>
	public interface IHasTooltipEnUs { string TooltipEnUs { get; } }

}
