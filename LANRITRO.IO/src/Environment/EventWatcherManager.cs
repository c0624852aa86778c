/*
 * Runs three WMI event watchers on root\cimv2, for device changes, volume changes and
 * plug-and-play entity operations. While they run, every event is logged, and plug-and-play events
 * are also raised as InstanceOperationEvent_Win32_PnpEntity. Open builds each watcher, hooks a
 * handler and starts it. Close stops each one and detaches the same stored handler, so Close
 * relies on Open having filled listElement.
 */
using System;
using System.Collections.Generic;
using LANRITRO.Base;

namespace LANRITRO.IO.Environment
{
    public class EventWatcherManager : BaseObjectImplementation
    {
        /// <summary>
        /// Keeps a query together with the handler and watcher made for it, so Close can
        /// unsubscribe the exact delegate that Open attached.
        /// </summary>
        public class Element
        {
            public string Scope { get; set; }
            public string Query { get; set; }
            public EventHandler EventHandler { get; set; }
            public EventWatcher EventWatcher { get; set; }
        }

        List<Element> listElement;

        /// <summary>
        /// WITHIN 2 sets the WMI polling interval to 2 seconds.
        /// </summary>
        private const string QueryInstanceOperationWin32_PnpEntity = "SELECT * FROM __InstanceOperationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'";

        /// <summary>
        /// The one manager of the program, started on first use.
        /// </summary>
        public static EventWatcherManager Default
        {
            get
            {
                var manager = Singleton<EventWatcherManager>.Instance;
                // Start is called on every read of Default, not only the first.
                manager.Start();
                return manager;
            }
        }

        /// <summary>
        /// A plug-and-play device was added, changed or removed; the event's properties and the
        /// device come in a Win32_PnpEventArgs.
        /// </summary>
        public event EventHandler InstanceOperationEvent_Win32_PnpEntity;

        protected override void Open()
        {
            listElement = new List<Element>();

            listElement.Add(new Element { Scope = @"root\cimv2", Query = "SELECT * FROM Win32_DeviceChangeEvent" });
            listElement.Add(new Element { Scope = @"root\cimv2", Query = "SELECT * FROM Win32_VolumeChangeEvent" });
            listElement.Add(new Element { Scope = @"root\cimv2", Query = QueryInstanceOperationWin32_PnpEntity });

            foreach (var e in listElement)
            {
                // Since C# 5 each foreach iteration has its own loop variable, so each handler
                // logs and compares its own Element's query.
                e.EventHandler = (s, a) =>
                {
                    string message = String.Format("{0} has fired at {1}", e.Query, DateTime.Now);
                    Log(message);
                    // Matching on the query text picks out the plug-and-play watcher. Its event
                    // argument is cast to ObjectEventArgs whose Object must be a property
                    // dictionary.
                    if (e.Query == QueryInstanceOperationWin32_PnpEntity)
                        InstanceOperationEvent_Win32_PnpEntity?.Invoke(this, new LANRITRO.Devices.WMI.Win32_PnpEventArgs((Dictionary<string, object>)((ObjectEventArgs)a).Object));
                };

                e.EventWatcher = new EventWatcher(e.Scope, e.Query);
                e.EventWatcher.EventArrived += e.EventHandler;
                e.EventWatcher.Start();
            }
        }

        protected override void Close()
        {
            foreach (var e in listElement)
            {
                e.EventWatcher.Stop();
                e.EventWatcher.EventArrived -= e.EventHandler;
            }
        }

        protected override void ProcessDataOut(object sender, EventArgs e)
        {
        }
    }
}
