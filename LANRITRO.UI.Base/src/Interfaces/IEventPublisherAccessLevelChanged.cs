/*
 * Declares an AccessLevelChanged event; the new level is not passed, since EventHandler carries no
 * payload.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IEventPublisherAccessLevelChanged
    {
        event EventHandler AccessLevelChanged;
    }
}
