/*
 * Declares a MenuLevelChanged event; the level itself is not in the arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IMenuLevelChangedEventPublisher
    {

        event EventHandler MenuLevelChanged;
    }


}
