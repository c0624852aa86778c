/*
 * Watches for WMI events that match a WQL query in a given scope and passes each event's
 * properties on as a dictionary. Open creates and starts the management watcher. Close stops it,
 * unhooks it, disposes it, and returns at once if there is no watcher. Each arrival builds one
 * ObjectEventArgs, which goes first to the handler given to the constructor and then to
 * EventArrived subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using LANRITRO.Base;

namespace LANRITRO.IO.Environment
{
    public class EventWatcher : BaseObjectImplementation
    {
        ManagementEventWatcher managementEventWatcher;
        private readonly string scope;
        private readonly string query;
        private readonly EventHandler eventHandler;

        public EventWatcher(string scope, string query, EventHandler eventHandler)
        {
            this.scope = scope;
            this.query = query;
            this.eventHandler = eventHandler;
        }

        public EventWatcher(string scope, string query) : this(scope, query, null)
        {
        }

        /// <summary>
        /// Raised for each event, with the event's properties in an ObjectEventArgs.
        /// </summary>
        public event EventHandler EventArrived;

        protected override void Open()
        {
            // The constructor only stores the scope and query strings, so any error in them shows
            // up here or at Start, not at construction.
            managementEventWatcher = new ManagementEventWatcher(new ManagementScope(scope), new WqlEventQuery(query));
            managementEventWatcher.EventArrived += EventHandler_EventArrived;
            managementEventWatcher.Start();
        }

        protected override void Close()
        {
            if (managementEventWatcher == null)
                return;
            managementEventWatcher.Stop();
            managementEventWatcher.EventArrived -= EventHandler_EventArrived;
            managementEventWatcher.Dispose();
            // Setting the field to null makes a second Close return early and lets a later Open
            // create a fresh watcher.
            managementEventWatcher = null;
        }

        private void EventHandler_EventArrived(object sender, EventArrivedEventArgs e)
        {
            var args = new ObjectEventArgs(GetNewEventProperties(e));
            // Both receivers get the same args instance.
            eventHandler?.Invoke(this, args);
            EventArrived?.Invoke(this, args);
        }

        /// <summary>
        /// Gathers the arrived event's properties into a dictionary keyed by property name, with
        /// the event's class under __CLASS.
        /// </summary>
        private Dictionary<string, object> GetNewEventProperties(EventArrivedEventArgs e)
        {
            var properties = e.NewEvent.Properties.Cast<PropertyData>().ToDictionary(p => p.Name, p => p.Value);
            // This is set after the properties are copied, so it overwrites any property that is
            // itself named __CLASS.
            properties["__CLASS"] = e.NewEvent.ClassPath.ClassName;
            return properties;
        }
    }
}
