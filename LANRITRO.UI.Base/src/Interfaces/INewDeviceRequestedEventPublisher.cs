/*
 * Declares one NewDeviceRequested event with plain EventHandler arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface INewDeviceRequestedEventPublisher
    {
        event EventHandler NewDeviceRequested;

    }
}
