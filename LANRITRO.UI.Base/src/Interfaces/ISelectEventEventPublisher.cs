/*
 * Declares one SelectEvent using a plain EventHandler signature.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface ISelectEventEventPublisher
    {

        event EventHandler SelectEvent;
    }


}
