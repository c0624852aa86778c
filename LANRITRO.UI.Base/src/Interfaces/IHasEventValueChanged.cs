/*
 * Declares one ValueChanged event without passing the old or new value.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IHasEventValueChanged
    {
        event EventHandler ValueChanged;
    }
}
