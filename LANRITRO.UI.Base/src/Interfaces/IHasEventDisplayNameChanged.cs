/*
 * Declares a DisplayNameChanged event; the new name is not passed in the EventHandler arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IHasEventDisplayNameChanged
    {


        event EventHandler DisplayNameChanged;
    }


}
