/*
 * Declares a UiOpenRequested event with no payload beyond sender and EventArgs.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IUiOpenRequestedEventPublisher
    {
        event EventHandler UiOpenRequested;

    }
}
