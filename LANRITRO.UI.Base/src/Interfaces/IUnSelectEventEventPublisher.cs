/*
 * Declares one UnSelectEvent using a plain EventHandler signature.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IUnSelectEventEventPublisher
    {

        event EventHandler UnSelectEvent;
    }


}
