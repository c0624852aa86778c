/*
 * Exposes a read-only nullable byte device handle; null means none reported.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasDeviceHandle
    {
        byte? DeviceHandle { get; }
    }
}
