/*
 * Declares one FocusRequested event, with no data beyond sender and EventArgs.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IFocusRequestedEventPublisher
    {

        event EventHandler FocusRequested;
    }


}
