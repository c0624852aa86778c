/*
 * Declares a single CommandEvent of type EventHandler; subscribers get no command details through
 * the arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface ICommandEventEventPublisher
    {

        event EventHandler CommandEvent;
    }


}
