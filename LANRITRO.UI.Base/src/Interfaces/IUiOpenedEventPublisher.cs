/*
 * Declares a UiOpened event, separate from the open-request event declared elsewhere.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IUiOpenedEventPublisher
    {
        event EventHandler UiOpened;

    }
}
