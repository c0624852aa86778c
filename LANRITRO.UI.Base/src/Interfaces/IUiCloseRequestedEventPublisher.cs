/*
 * Declares a UiCloseRequested event using plain EventHandler arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IUiCloseRequestedEventPublisher
    {
        event EventHandler UiCloseRequested;

    }
}
