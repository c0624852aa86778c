/*
 * Declares a contract for raising a StatusChanged event with plain EventHandler arguments.
 */
using System;

namespace LANRITRO.Base.Interfaces
{
    public interface IEventPublisherStatusChanged
    {
        event EventHandler StatusChanged;
    }
}
