/*
 * Declares a single plain EventHandler event that implementers expose for requesting that the
 * application close.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IApplicationCloseRequestedEventPublisher
    {


        event EventHandler ApplicationCloseRequested;

    }
}
