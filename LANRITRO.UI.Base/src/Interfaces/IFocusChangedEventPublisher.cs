/*
 * Pairs a read-only HasFocus flag with a FocusChanged event, so a handler can read the current
 * state from the sender.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IFocusChangedEventPublisher
    {
        bool HasFocus { get; }

        event EventHandler FocusChanged;
    }


}
