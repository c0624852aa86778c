using Prism.Events;

namespace LANRITRO.IOLink.Tool.Core.Mvvm
{
    /// <summary>
    /// Defines a <see cref="PubSubEvent{TPayload}"/> where TPayload is a string enum e.g. "SelectedDevice".
    /// </summary>
    /// <inheritdoc />
    public class RefreshComandsAndTableEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// Defines a <see cref="PubSubEvent{TPayload}"/> where TPayload is a tuple of two ints device id and vendor id.
    /// </summary>
    /// <inheritdoc />
    public class RefreshIoddDeviceImagesAndTableEvent : PubSubEvent<(int, int)>
    {
    }
}
