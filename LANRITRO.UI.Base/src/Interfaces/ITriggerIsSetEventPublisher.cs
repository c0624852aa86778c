/*
 * Declares a TriggerIsSet event with no payload beyond sender and EventArgs.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface ITriggerIsSetEventPublisher
    {
        event EventHandler TriggerIsSet;

    }
}
