/*
 * Requires a readable and writable DeviceRemarks string on implementers.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasDeviceRemarks
    {
        string DeviceRemarks { get; set; }
    }
}
