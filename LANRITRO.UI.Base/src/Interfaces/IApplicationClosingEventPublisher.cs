/*
 * Declares one ApplicationClosing event using plain EventHandler, so handlers receive only sender
 * and EventArgs.
 */
using System;
using System.Windows.Controls;

namespace LANRITRO.UI.Interfaces
{
    public interface IApplicationClosingEventPublisher
    {
        event EventHandler ApplicationClosing;
    }


}
