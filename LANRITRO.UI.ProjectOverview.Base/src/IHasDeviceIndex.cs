/*
 * Exposes a read-only nullable byte device index; null means none reported.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasDeviceIndex
    {
        byte? DeviceIndex { get; }
    }
}
