/*
 * Pairs an IsConnectedChanged event with a read-only IsConnected flag, so handlers read the state
 * instead of receiving it.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IIsConnectedChangedEventPublisher
    {
        event EventHandler IsConnectedChanged;

        bool IsConnected { get; }

    }
}
