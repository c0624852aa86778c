/*
 * Pairs an IsActiveChanged event with a read-only IsActive flag that handlers can query for the
 * current state.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IIsActiveChangedEventPublisher
    {
        event EventHandler IsActiveChanged;

        bool IsActive { get; }

    }
}
