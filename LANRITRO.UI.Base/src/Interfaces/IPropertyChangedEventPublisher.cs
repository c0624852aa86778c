/*
 * Declares a PropertyChanged event of plain EventHandler type, which does not carry a property
 * name.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IPropertyChangedEventPublisher
    {
        event EventHandler PropertyChanged;

    }
}
