/*
 * Exposes a read-only device type string; implementers decide its content.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasDeviceType
    {
        string DeviceType { get; }
    }
}
