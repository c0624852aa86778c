/*
 * Declares a NewDeviceAdded event; the added device is not passed in the EventHandler arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface INewDeviceAddedEventPublisher
    {
        event EventHandler NewDeviceAdded;

    }
}
