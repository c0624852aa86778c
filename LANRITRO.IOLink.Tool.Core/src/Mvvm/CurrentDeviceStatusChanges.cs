using Prism.Events;

namespace LANRITRO.IOLink.Tool.Core.Mvvm;

/// <summary>
///     A pub sub event that is used to inform the data view regarding current device changes.
///     Will be used e.g. if the user has changed the device.
/// </summary>
public class CurrentDeviceStatusChanges : PubSubEvent<string> {
}
