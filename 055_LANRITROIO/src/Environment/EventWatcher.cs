using System;
using System.Collections.Generic;
using System.Management;

namespace LANRITRO.IO.Environment
{
    /// <summary>
    /// Watches system management events for one scope and query and passes them on to one handler.
    /// </summary>
    public class EventWatcher : Base.BaseObjectImplementation
    {
        /// <summary>
        /// Not readonly, so it can be assigned outside the constructor, for example in Open.
        /// </summary>
        ManagementEventWatcher managementEventWatcher;
        private readonly string scope;
        private readonly string query;
        private readonly EventHandler eventHandler;

        /// <summary>
        /// Stores the arguments as given, without null checks; no watching begins until Open runs.
        /// </summary>
        public EventWatcher(string scope, string query, EventHandler eventHandler)
        {
            this.scope = scope;
            this.query = query;
            this.eventHandler = eventHandler;
        }

        protected override void Open()
        {
        }

        protected override void Close()
        {
        }

        private void EventHandler_EventArrived(object sender, EventArrivedEventArgs e)
        {
        }

        /// <summary>
        /// Gathers the arrived event's properties into a dictionary keyed by property name.
        /// </summary>
        private Dictionary<string, object> GetNewEventProperties(EventArrivedEventArgs e)
        {
            return null;
        }
    }
}
