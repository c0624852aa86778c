/*
 * Declares a UiClosed event, separate from the close-request event declared elsewhere.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IUiClosedEventPublisher
    {
        event EventHandler UiClosed;

    }
}
