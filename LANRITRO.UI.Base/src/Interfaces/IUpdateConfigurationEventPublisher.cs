/*
 * Declares an UpdateConfiguration event that passes no configuration data in its arguments.
 */
using System;

namespace LANRITRO.UI.Interfaces
{
    public interface IUpdateConfigurationEventPublisher
    {

        event EventHandler UpdateConfiguration;
    }


}
