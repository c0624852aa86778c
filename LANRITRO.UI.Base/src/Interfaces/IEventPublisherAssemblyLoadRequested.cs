/*
 * Declares an AssemblyLoadRequested event; the handler signature carries no assembly reference or
 * name.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IEventPublisherAssemblyLoadRequested
    {
        event EventHandler AssemblyLoadRequested;
    }
}
