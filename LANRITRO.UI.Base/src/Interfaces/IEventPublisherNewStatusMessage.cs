/*
 * Declares a NewStatusMessage event; the message text must be obtained outside the plain
 * EventHandler arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IEventPublisherNewStatusMessage
    {
        event EventHandler NewStatusMessage;
    }
}
