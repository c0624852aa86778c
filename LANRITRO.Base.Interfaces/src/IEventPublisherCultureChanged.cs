/*
 * Declares a contract for raising a CultureChanged event with plain EventHandler arguments.
 */
using System;

namespace LANRITRO.Base.Interfaces
{
    
    public interface IEventPublisherCultureChanged
    {
        event EventHandler CultureChanged;
    }

}
