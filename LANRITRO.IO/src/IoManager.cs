/*
 * Connects the program to its I/O devices through one shared instance (Default), which calls Start
 * when it is constructed. When its own status reaches Started, it creates the serial, PCAN-USB and
 * network device managers and the monitors for serial ports and PCAN-USB adapters, and routes
 * their data, status, counter and connection events back through itself to its subscribers. Get,
 * Start, Stop and UpdateConfiguration are queued with PutMessage and later run on the worker,
 * where each is handed to every manager. Device statuses are kept in a References table whose
 * entries expire after TimeOut ms, and GetStatus answers from that table. Stopped stops and drops
 * all managers and monitors, so before Started and after Stopped requests reach no manager and Get
 * reports no device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Network;
using LANRITRO.IO.Serial;

namespace LANRITRO.IO
{
    public class IoManager : BaseObjectImplementation, IDataInEventPublisher, IDataOutEventPublisher, IConnectionDeviceStatusChangedEventPublisher
    {     
        #region References

        /// <summary>
        /// Keeps the last status reported for each device id, and each entry expires TimeOut ms
        /// after its last Set. The list has no lock of its own, so IoManager locks the References
        /// object around every call it makes.
        /// </summary>
        public class References
        {
            #region Element

            public class Element
            {
                #region Variables/Properties

                /// <summary>
                /// Static, so one value applies to every element, and changing it also moves the
                /// expiry of entries that already exist. With 1000, a status set at t=0 is still
                /// readable at t=900 ms and counts as expired at t=1100 ms.
                /// </summary>
                public static int TimeOut = 1000;

                private readonly string deviceId;
                private DateTime dateTime = DateTime.Now;
                private int status = -1;

                public string DeviceId
                {
                    get { return deviceId; }
                }

                public DateTime DateTime
                {
                    get { return dateTime; }
                    private set { dateTime = value; }
                }
                public int Status
                {
                    get
                    {
                        // An expired entry reads as -1 even before RemoveInvalid has dropped it.
                        return IsValid ? status : -1;
                    }
                    set
                    {
                        status = value;
                        // Every assignment renews the entry's lifetime, even when the value stays
                        // the same.
                        DateTime = DateTime.Now;
                    }
                }

                public bool IsValid
                {
                    get
                    {
                        return ((DateTime.Now - DateTime).TotalMilliseconds <= TimeOut);
                    }
                }

                #endregion

                #region Constructor

                public Element(string deviceId)
                {
                    this.deviceId = deviceId;
                }

                #endregion
            }

            #endregion

            #region Variables/Properties

            private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(References));
            private readonly List<Element> list = new List<Element>();

            #endregion

            #region Methods

            /// <summary>
            /// An unknown id gets a new entry. A known id is overwritten and renewed, so an id
            /// never appears twice in the list. Expired entries are not purged here, so setting one
            /// brings it back. The method returns false only when an exception was logged.
            /// </summary>
            public bool Set(string deviceId, int status)
            {
                try
                {
                    var element = list.Find(p => p.DeviceId == deviceId);
                    if (element == null)
                    {
                        element = new Element(deviceId);
                        list.Add(element);
                    }
                    element.Status = status;
                    return true;
                }
                catch (Exception ex)
                {
                    log.Error("Set", ex);
                    return false;
                }
            }

            public int? Get(string deviceId)
            {
                try
                {
                    // Expired entries are purged first, so an expired id returns null rather than
                    // -1. An entry that expires between the purge and the read can still return
                    // -1.
                    RemoveInvalid();
                    var element = list.Find(p => p.DeviceId == deviceId);
                    return element?.Status;
                }
                catch (Exception ex)
                {
                    log.Error("Get", ex);
                    return null;
                }
            }

            public int Remove(string deviceId)
            {
                try
                {
                    RemoveInvalid();
                    // Returns the number of entries removed for that id, which is 0 or 1 because
                    // Set never adds duplicates. An entry that has already expired counts as 0,
                    // because the purge removes it first.
                    return list.RemoveAll(p => p.DeviceId == deviceId);
                }
                catch (Exception ex)
                {
                    log.Error("Remove", ex);
                    return 0;
                }
            }

            public void Clear()
            {
                try
                {
                    list.Clear();
                }
                catch (Exception ex)
                {
                    log.Error("Clear", ex);
                }
            }

            public void RemoveInvalid()
            {
                try
                {
                    list.RemoveAll(p => p.IsValid == false);
                }
                catch (Exception ex)
                {
                    log.Error("RemoveInvalid", ex);
                }
            }

            #endregion
        }

        #endregion

        #region Manager Methods

        /// <summary>
        /// Non-null only between the Started and Stopped statuses. Every use goes through ?. for
        /// that reason.
        /// </summary>
        private List<IIoManager> listManager;
        /// <summary>
        /// Used as its own lock object by every method that touches the table.
        /// </summary>
        private References references = new References();
        private PortMonitor portMonitor;
        private DevicePcanUsbMonitorManager devicePcanUsbMonitorManager;

        /// <summary>
        /// The one manager of the program (the same as Singleton&lt;IoManager&gt;.Instance).
        /// </summary>
        public static IoManager Default => Singleton<IoManager>.Instance;

        /// <summary>
        /// A manager runs from its creation on, so that its callers can ask for devices at once.
        /// </summary>
        public IoManager()
        {
            Start();
        }

        /// <summary>
        /// Whether any device of the managers runs.
        /// </summary>
        public bool EndPointIsRunning => listManager?.OfType<DeviceManagerBase>().Any(p => p.DevicesRunning) == true;

        /// <summary>
        /// Whether the end points can be written to and read from: they run.
        /// </summary>
        public bool ChannelWriteStreamIsRunning => EndPointIsRunning;

        public bool ChannelReadStreamIsRunning => EndPointIsRunning;

        /// <summary>
        /// Has the serial ports scanned; the ports found come with DataInEvent, as a list of
        /// PortInfo in an ObjectEventArgs.
        /// </summary>
        public void ScanForIoEndpointsSerial_Execute()
        {
            // Before Started or after Stopped the monitor is null, and the call does nothing.
            portMonitor?.RequestScan();
        }

        public void ScanForIoEndpointsSerial_Cancel()
        {
            portMonitor?.CancelScan();
        }

        /// <summary>
        /// Has the PCAN-USB adapters told again (ConnectionDeviceStatusChanged, with the adapters'
        /// monitor as sender), so that a subscriber that came after their last report hears them.
        /// </summary>
        public void ScanForIoEndpointsPcanUsb_Execute()
        {
            devicePcanUsbMonitorManager?.RequestScan();
        }

        public void Get(string sender, IConfiguration configuration, EventHandler eventHandler)
        {
            // If the message is refused, the callback is still called once, but with a plain
            // EventArgs instead of the ObjectEventArgs dictionary, so callers must check the type
            // of the arguments.
            if (!PutMessage(EventHandler_GetRequested, new object[] { sender, configuration, eventHandler }))
                eventHandler?.Invoke(this, new EventArgs());
        }

        public void Start(string idsender, string deviceid)
        {
            // On refusal, CallEventHandler gets no callback and returns without calling anything.
            if (!PutMessage(EventHandler_StartRequested, new object[] { idsender, deviceid }))
                CallEventHandler(idsender, deviceid, null);
        }


        public void Stop(string idsender, string deviceid)
        {
            if (!PutMessage(EventHandler_StopRequested, new object[] { idsender, deviceid }))
                CallEventHandler(idsender, deviceid, null);
        }

        public void UpdateConfiguration(string sender, string deviceid, IConfiguration configuration, EventHandler eventHandler)
        {
            // The return value of PutMessage is not checked here, so a refused update gives the
            // callback nothing.
            PutMessage(EventHandler_UpdateConfiguration, new object[] { sender, deviceid, configuration, eventHandler });
        }

        public int? GetStatus(string deviceid)
        {
            // Returns null for an unknown or expired id. A -1 is still possible, as described in
            // References.Get.
            lock (references)
                return references.Get(deviceid);
        }

        #endregion

        #region Thread Methods

        protected override void Process()
        {
        }

        private IIoManager GetManager(ICollection<IIoManager> managers, Type type)
        {
            // A null type matches any manager, so it yields the first one. A null collection
            // yields null.
            return managers?.FirstOrDefault(p => type == null || p.GetType() == type);
        }

        private string GetDeviceId(IConfiguration configuration)
        {
            // Each manager answers only for configurations of its own kind: the device one of them
            // knows, else a new one from the first manager that can make it. Null when no manager
            // takes the configuration, or before Started and after Stopped.
            var managers = listManager?.OfType<DeviceManagerBase>().ToList();
            return managers?.Select(p => p.Get(configuration)).FirstOrDefault(p => p != null)
                ?? managers?.Select(p => p.Add(configuration)).FirstOrDefault(p => p != null);
        }

        protected override void Open()
        {
        }

        protected override void Close()
        {
            // Clearing on close means that statuses from an earlier run never answer GetStatus
            // after a reopen.
            lock (references)
                references.Clear();
        }

        protected override void ProcessTimeout()
        {
            // Drops the entries older than TimeOut so the table does not grow with devices that
            // have gone silent.
            lock (references)
                references.RemoveInvalid();
        }

        protected override void ProcessStatus(object sender, EventArgs e)
        {
            // The status of a device: it is kept for GetStatus and goes on to the subscribers.
            if (sender != this)
            {
                // Only an EventArgsDataInOut that carries both a device id and a status is
                // recorded. Every status event from elsewhere is still published below.
                var args = e as EventArgsDataInOut;
                if (args?.DeviceId != null && args.Status.HasValue)
                    lock (references)
                        references.Set(args.DeviceId, args.Status.Value);
                PublishStatusEvent(sender, e);
                return;
            }
            // Only this object's own status changes reach this point. A message other than Started
            // or Stopped changes nothing.
            if (status.Message == StatusBase.Started)
            {
                // Handlers and this hub as event publisher are attached before Start, so events
                // raised while a manager starts already have a handler.
                listManager = new List<IIoManager> { new DeviceManagerSerial(), new DeviceManagerPcanUsb(), new DeviceManagerNetwork() };
                listManager.ForEach(p =>
                {
                    p.DataInEvent += DataIn;
                    p.StatusChanged += EventHandler_StatusChanged;
                    p.DataCounterRxChanged += EventHandler_DataCounterRxChanged;
                    p.DataCounterTxChanged += EventHandler_DataCounterTxChanged;
                    p.SetEventPublisher(this);
                    p.Start();
                });
                portMonitor = new PortMonitor();
                portMonitor.DataInEvent += DataIn;
                // Re-raised with the monitor's own sender and args, so subscribers can tell serial
                // reports from PCAN-USB reports by their sender.
                portMonitor.ConnectionDeviceStatusChanged += (sender, e) => ConnectionDeviceStatusChanged?.Invoke(sender, e);
                portMonitor.Start();
                devicePcanUsbMonitorManager = new DevicePcanUsbMonitorManager();
                devicePcanUsbMonitorManager.DataInEvent += DataIn;
                devicePcanUsbMonitorManager.ConnectionDeviceStatusChanged += (sender, e) => ConnectionDeviceStatusChanged?.Invoke(sender, e);
                devicePcanUsbMonitorManager.Start();
            }
            else if (status.Message == StatusBase.Stopped)
            {
                // Managers and monitors are stopped first and then set to null, which makes every
                // later ?. call a no-op until the next Started.
                listManager?.ForEach(p => p.Stop());
                listManager = null;
                portMonitor?.Stop();
                portMonitor = null;
                devicePcanUsbMonitorManager?.Stop();
                devicePcanUsbMonitorManager = null;
            }
        }

        /// <summary>
        /// What the devices read goes on to the subscribers.
        /// </summary>
        protected override void ProcessDataIn(object sender, EventArgs e)
        {
            PublishDataInEvent(sender, e);
        }

        /// <summary>
        /// Data to write goes to the managers, which hand it to the device named in it.
        /// </summary>
        protected override void ProcessDataOut(object sender, EventArgs e)
        {
            PublishDataOutEvent(sender, e);
        }

        private void CallEventHandler(string idsender, string deviceid, EventHandler eventHandler)
        {
            // With no callback, or when the device has no status on record, nothing is called.
            if (eventHandler == null)
                return;
            var status = GetStatus(deviceid);
            if (status != null)
            {
                var args = new EventArgsDataInOut(null, status.Value);
                eventHandler(idsender, args);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The connections changed: the PCAN-USB adapters (sender: the adapters' monitor, with their
        /// HardwareInfos) or the serial ports (sender: the port monitor).
        /// </summary>
        public event EventHandler ConnectionDeviceStatusChanged;

        public event EventHandler DataCounterRxChanged;

        /// <summary>
        /// A queued wrapper takes precedence over the direct raise. Its slot is given back to the
        /// semaphore (20 free slots while the queue is empty), keeping the count in step with the
        /// queue length.
        /// </summary>
        protected void EventHandler_DataCounterRxChanged(object sender, EventArgs e)
        {
            EventHandlerWrapper ehw = null;
            lock (queueDataCounterRxChanged)
                if (queueDataCounterRxChanged.Count > 0)
                {
                    ehw = queueDataCounterRxChanged.Dequeue();
                    // Release past the maximum of 20 throws SemaphoreFullException, so each
                    // Release here has to match a slot taken when the wrapper was queued.
                    semaphoreDataCounterRxChanged.Release();
                }

            if (ehw != null)
            {
                ehw.Invoke();
                return;
            }
            OnDataCounterRxChanged();
        }

        private void OnDataCounterRxChanged()
        {
            // Always raised with this hub as sender and new arguments, so the manager that
            // reported the change is not passed on.
            DataCounterRxChanged?.Invoke(this, new EventArgsDataInOut(this));
        }


        public event EventHandler DataCounterTxChanged;

        /// <summary>
        /// Works the same way as the Rx handler, but with its own queue and semaphore, so a pending
        /// Tx wrapper never uses up an Rx change.
        /// </summary>
        protected void EventHandler_DataCounterTxChanged(object sender, EventArgs e)
        {
            EventHandlerWrapper ehw = null;
            lock (queueDataCounterTxChanged)
                if (queueDataCounterTxChanged.Count > 0)
                {
                    ehw = queueDataCounterTxChanged.Dequeue();
                    semaphoreDataCounterTxChanged.Release();
                }

            if (ehw != null)
            {
                ehw.Invoke();
                return;
            }
            OnDataCounterTxChanged();
        }

        private void OnDataCounterTxChanged()
        {
            DataCounterTxChanged?.Invoke(this, new EventArgsDataInOut(this));
        }


        /// <summary>
        /// Initial and maximum counts are equal, so the count is 20 while the queue is empty and
        /// one lower for each queued wrapper.
        /// </summary>
        private readonly Semaphore semaphoreDataCounterRxChanged = new Semaphore(20, 20);
        private readonly Queue<EventHandlerWrapper> queueDataCounterRxChanged = new Queue<EventHandlerWrapper>();
        private readonly Semaphore semaphoreDataCounterTxChanged = new Semaphore(20, 20);
        private readonly Queue<EventHandlerWrapper> queueDataCounterTxChanged = new Queue<EventHandlerWrapper>();


        /// <summary>
        /// Allows up to 50 pending Get requests, where the other requests allow 20.
        /// </summary>
        protected readonly Semaphore SemaphoreGetRequested = new Semaphore(50, 50);
        protected readonly Queue<EventHandlerWrapper> QueueGetRequested = new Queue<EventHandlerWrapper>();
        /// <summary>
        /// Runs on the worker with the arguments of Get: the callback learns, in a dictionary in
        /// an ObjectEventArgs, for whom (Key.Target), whether (Key.Result) and which device
        /// (Key.Device).
        /// </summary>
        protected virtual void EventHandler_GetRequested(object sender, EventArgs e)
        {
            // The array is laid out as [0] sender, [1] configuration, [2] callback, as built by
            // Get. Any other arguments make the casts throw.
            var args = (object[])((ObjectEventArgs)e).Object;
            // Can create a device as a side effect when no manager knows the configuration yet.
            // Before Started the id is null, which gives Result false and Device null.
            var deviceid = GetDeviceId((IConfiguration)args[1]);
            ((EventHandler)args[2])?.Invoke(this, new ObjectEventArgs(new Dictionary<string, object>
            {
                [Key.Target] = args[0],
                [Key.Result] = deviceid != null,
                [Key.Device] = deviceid,
            }));
        }

        protected virtual void OnGetRequested()
        {
        }

        protected readonly Semaphore SemaphoreStartRequested = new Semaphore(20, 20);
        protected readonly Queue<EventHandlerWrapper> QueueStartRequested = new Queue<EventHandlerWrapper>();
        /// <summary>
        /// Runs on the worker with the arguments of Start; the manager of the device starts it.
        /// </summary>
        protected virtual void EventHandler_StartRequested(object sender, EventArgs e)
        {
            var args = (object[])((ObjectEventArgs)e).Object;
            // The request goes to every manager, and nothing happens when the managers are null.
            listManager?.ForEach(p => p.Start((string)args[0], (string)args[1]));
        }

        protected virtual void OnStartRequested()
        {
        }

        protected readonly Semaphore SemaphoreStopRequested = new Semaphore(20, 20);
        protected readonly Queue<EventHandlerWrapper> QueueStopRequested = new Queue<EventHandlerWrapper>();
        protected virtual void EventHandler_StopRequested(object sender, EventArgs e)
        {
            var args = (object[])((ObjectEventArgs)e).Object;
            // Like Start, the request is handed to every manager with the same sender and device
            // id.
            listManager?.ForEach(p => p.Stop((string)args[0], (string)args[1]));
        }

        protected virtual void OnStopRequested()
        {
        }


        protected readonly Semaphore SemaphoreUpdateConfiguration = new Semaphore(20, 20);
        protected readonly Queue<EventHandlerWrapper> QueueUpdateConfiguration = new Queue<EventHandlerWrapper>();
        protected void EventHandler_UpdateConfiguration(object sender, EventArgs e)
        {
            var args = (object[])((ObjectEventArgs)e).Object;
            // Index 0, the sender, is not passed on. Managers receive the device id, the
            // configuration and the callback.
            listManager?.ForEach(p => p.UpdateConfiguration((string)args[1], (IConfiguration)args[2], (EventHandler)args[3]));
        }

        protected void OnUpdateConfiguration()
        {
        }


        #endregion
    }
}
