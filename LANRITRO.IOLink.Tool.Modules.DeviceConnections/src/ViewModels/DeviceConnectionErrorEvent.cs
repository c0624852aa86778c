/*
 * Prism pub/sub event carrying the device whose connection failed.
 */
namespace LANRITRO.IOLink.Tool.Modules.DeviceConnections.ViewModels
{
    public class DeviceConnectionErrorEvent : Prism.Events.PubSubEvent<DeviceViewModel>
    {
    }
}
