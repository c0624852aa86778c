/*
 * Declares one UpdateEvent with no payload beyond sender and EventArgs.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IUpdateEventEventPublisher
    {

        event EventHandler UpdateEvent;
    }


}
