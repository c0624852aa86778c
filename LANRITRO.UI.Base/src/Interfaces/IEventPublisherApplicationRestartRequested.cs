/*
 * Declares one ApplicationRestartRequested event for implementers that can ask for an application
 * restart.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IEventPublisherApplicationRestartRequested
    {

        event EventHandler ApplicationRestartRequested;
    }


}
