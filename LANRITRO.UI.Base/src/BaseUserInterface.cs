using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.Base.Interfaces;
using LANRITRO.Configuration;
using LANRITRO.PlugIn.Base;
using LANRITRO.UI.Interfaces;

namespace LANRITRO.UI
{
    /// <summary>
    /// BaseUserInterface, alle zusätzlichen UserInterfaces leiten sich aus dieser Klasse ab
    /// </summary>
    public class BaseUserInterface : BaseUserControl, IApplicationClosingEventPublisher, IEventPublisherNewStatusMessage,
        IHasGetParameterForComparison, IIsActiveChangedEventPublisher,
        IIsConnectedChangedEventPublisher, IInitializeable, IUpdateEventEventPublisher, IHasUserInterfaceType
    {
        /// <summary>
        /// Cached type of this base class, stored once for all instances.
        /// </summary>
        private static readonly Type thisType = typeof(BaseUserInterface);

        private UiManager uiManager;
        /// <summary>
        /// UiManager: the screen hears the manager's events while it is set.
        /// </summary>
        public UiManager UiManager
        {
            get { return uiManager; }
            set
            {
                if (uiManager == value)
                    return;
                if (uiManager != null)
                    Subscribe(uiManager, false);
                uiManager = value;
                if (uiManager != null)
                    Subscribe(uiManager, true);
            }
        }

        bool isConnected;
        /// <summary>
        /// IsConnected
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                // Skips repeated writes of the same value, so IsConnectedChanged fires only on a
                // real transition.
                if (isConnected == value)
                    return;

                isConnected = value;
                OnIsConnectedChanged();
            }
        }

        DateTime isConnectedDateTimeUpdate;
        /// <summary>
        /// Default of 6000 ms, that is six seconds.
        /// </summary>
        int isConnectedTimeoutInMs = 6000;
        /// <summary>
        /// Timeout in msec, Default=6000msec
        /// </summary>
        public int IsConnectedTimeoutInMs
        {
            get { return isConnectedTimeoutInMs; }
            set { isConnectedTimeoutInMs = value; }
        }

        bool isActive;
        /// <summary>
        /// IsActive
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // The timestamp is refreshed before the equality check, so setting the same value
                // again still counts as a fresh update; only a real change raises IsActiveChanged.
                isActiveDateTimeUpdate = DateTime.Now;
                if (isActive == value)
                    return;

                isActive = value;
                OnIsActiveChanged();
            }
        }

        DateTime isActiveDateTimeUpdate;
        /// <summary>
        /// Defaults to -1, while the connection timeout defaults to 6000 ms.
        /// </summary>
        int isActiveTimeoutInMs = -1;

        /// <summary>
        /// Timeout in msec, Default=-1
        /// </summary>
        public int IsActiveTimeoutInMs
        {
            get { return isActiveTimeoutInMs; }
            set { isActiveTimeoutInMs = value; }
        }


        /// <summary>
        /// Every command permission starts as false; only a subclass can grant it through the
        /// protected setters.
        /// </summary>
        private bool canExecuteConnect = false;
        public bool CanExecuteConnect
        {
            get { return canExecuteConnect; }
            protected set { SetCanExecute(ref canExecuteConnect, value); }
        }

        private bool canExecuteDisconnect = false;
        public bool CanExecuteDisconnect
        {
            get { return canExecuteDisconnect; }
            protected set { SetCanExecute(ref canExecuteDisconnect, value); }
        }

        private bool canExecuteExport = false;
        public bool CanExecuteExport
        {
            get { return canExecuteExport; }
            protected set { SetCanExecute(ref canExecuteExport, value); }
        }

        private bool canExecuteReset = false;
        public bool CanExecuteReset
        {
            get { return canExecuteReset; }
            protected set { SetCanExecute(ref canExecuteReset, value); }
        }

        private bool canExecuteStart = false;
        public bool CanExecuteStart
        {
            get { return canExecuteStart; }
            protected set { SetCanExecute(ref canExecuteStart, value); }
        }

        private bool canExecuteStop = false;
        public bool CanExecuteStop
        {
            get { return canExecuteStop; }
            protected set { SetCanExecute(ref canExecuteStop, value); }
        }

        /// <summary>
        /// A change of what the screen can execute is told (UpdateEvent), so that its menu tab,
        /// whose properties of the same names enable its buttons, follows it.
        /// </summary>
        private void SetCanExecute(ref bool canExecute, bool value)
        {
            if (canExecute == value)
                return;
            canExecute = value;
            PublishUpdateEvent(this, EventArgs.Empty);
        }

        private string userInterfaceType;

        public string UserInterfaceType
        {
            get { return userInterfaceType; }
            protected set { userInterfaceType = value; }
        }

        /// <summary>
        /// Starts at the Enabled flag of UserInterfaceAccessEnum, stored as ulong so it can hold a
        /// bit set.
        /// </summary>
        private ulong uiaccessLevel = (ulong)UserInterfaceAccessEnum.Enabled;

        public ulong  UiAccessLevel
        {
            get { return uiaccessLevel; }
            set
            {
                // Equal values return early, so nothing is logged when the level does not change.
                if (uiaccessLevel == value)
                    return;

                // Casting to long keeps the bits, so the hex text shows the full mask; for example
                // ulong.MaxValue logs as ffffffffffffffff.
                Log.Debug(Id + " UiAccessLevel from " + System.Convert.ToString((long)uiaccessLevel, 16) + " tp " +
                          System.Convert.ToString((long)value, 16));

                uiaccessLevel = value;


            }
        }

        /// <summary>
        /// Dict Command Action
        /// </summary>
        protected Dictionary<string, Action<EventArgs>> DictCommandAction;


        /// <summary>
        /// BaseUserInterface, Basis-UserInterface, alle anderen UserInterfaces leiten sich aus dieser Klasse ab
        /// </summary>
        public BaseUserInterface()
        {
            DictCommandAction = new Dictionary<string, Action<EventArgs>>();
            DictCommandAction[Key.Command.StartWork] = ProcessCommandStartWork;
            DictCommandAction[Key.Command.StopWork] = ProcessCommandStopWork;
            InitDictCommandAction();

            timer = new System.Timers.Timer { AutoReset = true };
            timer.Elapsed += (sender, e) =>
            {
                // A tick that comes while the last one still runs is dropped.
                if (!Monitor.TryEnter(timer))
                    return;
                try
                {
                    EventHandler_Timer_Elapsed(sender, e);
                }
                catch (Exception ex)
                {
                    Log.Error(Id + " timer", ex);
                }
                finally
                {
                    Monitor.Exit(timer);
                }
            };
        }

        private void Subscribe(UiManager manager, bool add)
        {
            if (add)
            {
                manager.ApplicationClosing += EventHandler_ApplicationClosing;
                manager.AccessLevelChanged += EventHandler_AccessLevelChanged;
                manager.SelectEvent += EventHandler_SelectEvent;
                manager.UnSelectEvent += EventHandler_UnSelectEvent;
                manager.CommandEvent += EventHandler_CommandEvent;
                manager.UpdateConfiguration += EventHandler_UpdateConfiguration;
                manager.CultureChanged += EventHandler_CultureChanged;
                manager.FocusChanged += EventHandler_UiManager_FocusChanged;
                manager.ConnectionDeviceStatusChanged += EventHandler_UiManager_ConnectionDeviceStatusChanged;
            }
            else
            {
                manager.ApplicationClosing -= EventHandler_ApplicationClosing;
                manager.AccessLevelChanged -= EventHandler_AccessLevelChanged;
                manager.SelectEvent -= EventHandler_SelectEvent;
                manager.UnSelectEvent -= EventHandler_UnSelectEvent;
                manager.CommandEvent -= EventHandler_CommandEvent;
                manager.UpdateConfiguration -= EventHandler_UpdateConfiguration;
                manager.CultureChanged -= EventHandler_CultureChanged;
                manager.FocusChanged -= EventHandler_UiManager_FocusChanged;
                manager.ConnectionDeviceStatusChanged -= EventHandler_UiManager_ConnectionDeviceStatusChanged;
            }
        }

        /// <summary>
        /// Queues an event of one kind and hands it to a pool thread, which processes the queue of
        /// that kind while it holds the kind's semaphore: one at a time and in the order received.
        /// </summary>
        private void Receive(Queue<EventHandlerWrapper> queue, object sender, EventArgs e, Action drain)
        {
            lock (queue)
                queue.Enqueue(new EventHandlerWrapper(sender, e));
            Task.Run(drain);
        }

        private void Drain(Queue<EventHandlerWrapper> queue, Semaphore semaphore, Action<EventHandlerWrapper> process)
        {
            semaphore.WaitOne();
            try
            {
                while (true)
                {
                    EventHandlerWrapper wrapper;
                    lock (queue)
                    {
                        if (queue.Count == 0)
                            return;
                        wrapper = queue.Dequeue();
                    }
                    process(wrapper);
                }
            }
            catch (Exception ex)
            {
                Log.Error(Id, ex);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Liefert einen Dictionary mit den Parametern und den verglichenen Werten zurück
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetParameterForComparison()
        {
            // Callers must accept null, since the base interface reports no compared values.
            return null;
        }

        #region IsConnectedChanged

        /// <summary>
        /// IsConnectedChanged
        /// </summary>
        public event EventHandler IsConnectedChanged;
        /// <summary>
        /// Semaphore(1, 1) lets one thread at a time handle this event. A kernel semaphore has no
        /// owner, so another thread may release it.
        /// </summary>
        protected readonly Semaphore SemaphoreIsConnectedChanged = new Semaphore(1, 1);
        /// <summary>
        /// Holds the pending events for this kind; each event kind pairs its own queue with its own
        /// semaphore.
        /// </summary>
        private readonly Queue<EventHandlerWrapper> queueIsConnectedChanged = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandler_IsConnectedChanged, IsConnectedChanged EventHandler, wird im UiManager aufgerufen
        /// </summary>
        private void EventHandler_IsConnectedChanged(object sender, EventArgs e)
        {
            Receive(queueIsConnectedChanged, sender, e, () => Drain(queueIsConnectedChanged, SemaphoreIsConnectedChanged,
                w => ProcessIsConnectedChanged(((IIsConnectedChangedEventPublisher)w.Sender).IsConnected)));
        }

        /// <summary>
        /// OnIsConnectedChanged: tells the subscribers and this screen's ProcessIsConnectedChanged
        /// the current state.
        /// </summary>
        protected void OnIsConnectedChanged()
        {
            IsConnectedChanged?.Invoke(this, EventArgs.Empty);
            EventHandler_IsConnectedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// ProcessIsConnectedChanged, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessIsConnectedChanged(bool isconnected)
        {
        }

        #endregion

        #region IsActiveChanged

        /// <summary>
        /// IsActiveChanged
        /// </summary>
        public event EventHandler IsActiveChanged;
        /// <summary>
        /// Uses its own one-slot semaphore, so activity changes never wait on connection changes.
        /// </summary>
        protected readonly Semaphore SemaphoreIsActiveChanged = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueIsActiveChanged = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandler_IsActiveChanged, IsActiveChanged event handler, wird im UiManager aufgerufen
        /// </summary>
        private void EventHandler_IsActiveChanged(object sender, EventArgs e)
        {
            Receive(queueIsActiveChanged, sender, e, () => Drain(queueIsActiveChanged, SemaphoreIsActiveChanged,
                w => ProcessIsActiveChanged(((IIsActiveChangedEventPublisher)w.Sender).IsActive)));
        }

        /// <summary>
        /// OnIsActiveChanged: tells the subscribers and this screen's ProcessIsActiveChanged the
        /// current state.
        /// </summary>
        protected void OnIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
            EventHandler_IsActiveChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// ProcessIsActiveChanged, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessIsActiveChanged(bool isActive)
        {
        }

        #endregion

        #region ApplicationClosing

        /// <summary>
        /// ApplicationClosing
        /// </summary>
        public event EventHandler ApplicationClosing;
        /// <summary>
        /// Uses its own one-slot semaphore and queue for closing events, apart from the other event
        /// kinds.
        /// </summary>
        protected readonly Semaphore SemaphoreApplicationClosing = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueApplicationClosing = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandlerApplicationClosing, ApplicationClosing Event handler, wird im UiManager aufgerufen
        /// </summary>
        protected void EventHandler_ApplicationClosing(object sender, EventArgs e)
        {
            Receive(queueApplicationClosing, sender, e, OnApplicationClosing);
        }

        /// <summary>
        /// OnApplicationClosing: lets the screen finish (ProcessApplicationClosing), stops it and
        /// tells the subscribers.
        /// </summary>
        protected void OnApplicationClosing()
        {
            Drain(queueApplicationClosing, SemaphoreApplicationClosing, w =>
            {
                ProcessApplicationClosing();
                Stop();
                ApplicationClosing?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// ProcessApplicationClosing, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessApplicationClosing()
        {
        }
        /// <summary>
        /// EventHandler_AccessLevelChanged, AccessLevelChanged Event handler
        /// </summary>
        private void EventHandler_AccessLevelChanged(object sender, EventArgs e)
        {
            Dictionary<string, object> dict = UiManager.DictionaryOf(e)
                ?? new Dictionary<string, object> { { Constants.ACCESSLEVEL, AccessLevel.Get() } };
            ProcessAccessLevelChanged(dict);
        }

        /// <summary>
        /// ProcessAccessLevelChanged, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessAccessLevelChanged(Dictionary<string, object> dict)
        {
        }

        #endregion

        #region MessageBox

        /// <summary>
        /// EventHandlerMessageBoxRequested, MessageBoxRequested Event handler, wird im UiManager aufgerufen
        /// </summary>
        protected void EventHandler_MessageBoxRequested(object sender, EventArgs e)
        {
        }

        protected readonly Semaphore SemaphoreMessageBoxRequested = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueMessageBoxRequested = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// OnMessageBoxRequested
        /// </summary>
        protected void OnMessageBoxRequested()
        {
        }

        #endregion

        #region SelectEvent

        /// <summary>
        /// Not readonly, unlike most of the other semaphores, so a subclass can replace it.
        /// </summary>
        protected Semaphore SemaphoreSelectEvent = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueSelectEvent = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandlerSelectEvent, SelectEvent EventHandler,wird im UiManager aufgerufen
        /// </summary>
        protected void EventHandler_SelectEvent(object sender, EventArgs e)
        {
            Receive(queueSelectEvent, sender, e, OnSelectEvent);
        }

        /// <summary>
        /// OnSelectEvent
        /// </summary>
        protected void OnSelectEvent()
        {
            Drain(queueSelectEvent, SemaphoreSelectEvent, w => ProcessSelectEvent(w.Sender, w.EventArgs));
        }

        /// <summary>
        /// ProcessSelectEvent, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessSelectEvent(object sender, EventArgs e)
        {
        }

        #endregion

        #region UnSelectEvent

        /// <summary>
        /// Not readonly, so a subclass can replace it, as with the select semaphore.
        /// </summary>
        protected Semaphore SemaphoreUnSelectEvent = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueUnSelectEvent = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandlerUnSelectEvent, UnSelectEventEvent EventHandler,wird im UiManager aufgerufen
        /// </summary>
        protected void EventHandler_UnSelectEvent(object sender, EventArgs e)
        {
            Receive(queueUnSelectEvent, sender, e, OnUnSelectEvent);
        }

        /// <summary>
        /// OnUnSelectEvent
        /// </summary>
        protected void OnUnSelectEvent()
        {
            Drain(queueUnSelectEvent, SemaphoreUnSelectEvent, w => ProcessUnSelectEvent(w.Sender, w.EventArgs));
        }

        /// <summary>
        /// ProcessUnSelectEvent, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessUnSelectEvent(object sender, EventArgs e)
        {
        }

        #endregion

        #region UpdateEvent

        /// <summary>
        /// UpdateEventEvent
        /// </summary>
        public event EventHandler UpdateEvent;
        protected readonly Semaphore SemaphoreUpdateEvent = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueUpdateEvent = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandlerUpdateEvent, UpdateEventEvent EventHandler, wird im UiManager aufgerufen
        /// </summary>
        protected void EventHandlerUpdateEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// OnUpdateEvent
        /// </summary>
        protected void OnUpdateEvent()
        {
        }

        /// <summary>
        /// PublishUpdateEvent
        /// </summary>
        protected void PublishUpdateEvent(object sender, EventArgs e)
        {
            UpdateEvent?.Invoke(sender, e);
        }

        #endregion

        #region UserInterfaceCommand

        protected readonly Semaphore SemaphoreCommandEvent = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueCommandEvent = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandlerCommandEvent, CommandEvent EventHandler, wird im UiManager aufgerufen
        /// </summary>
        protected void EventHandler_CommandEvent(object sender, EventArgs e)
        {
            Receive(queueCommandEvent, sender, e, OnCommandEvent);
        }

        /// <summary>
        /// OnCommandEvent
        /// </summary>
        protected void OnCommandEvent()
        {
            Drain(queueCommandEvent, SemaphoreCommandEvent, w => ProcessCommandEvent(w.Sender, w.EventArgs));
        }

        /// <summary>
        /// ProcessCommandEvent, wird bei diesem Event aufgerufen: runs the action DictCommandAction
        /// holds for the command (Key.Command) unless the command names another screen
        /// (Key.Target).
        /// </summary>
        protected void ProcessCommandEvent(object sender, EventArgs e)
        {
            Dictionary<string, object> dict = UiManager.DictionaryOf(e);
            string command = dict?.TryGetString(LANRITRO.Base.Key.Command);
            string target = dict?.TryGetString(LANRITRO.Base.Key.Target);

            if (command == null || (target != null && target != Id))
                return;

            if (DictCommandAction.TryGetValue(command, out Action<EventArgs> action))
                action(e);
        }

        /// <summary>
        /// ProcessCommandStartWork, the action of Key.Command.StartWork
        /// </summary>
        protected virtual void ProcessCommandStartWork(EventArgs e)
        {
        }

        /// <summary>
        /// ProcessCommandStopWork, the action of Key.Command.StopWork
        /// </summary>
        protected virtual void ProcessCommandStopWork(EventArgs e)
        {
        }

        #endregion

        #region NewStatusMessage

        /// <summary>
        /// NewStatusMessage
        /// </summary>
        public event EventHandler NewStatusMessage;
        protected readonly Semaphore SemaphoreNewStatusMessage = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueNewStatusMessage = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandlerNewStatusMessage, NewStatusMessage EventHandler, wird im UiManager aufgerufen
        /// </summary>
        protected void EventHandler_NewStatusMessage(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// OnNewStatusMessage
        /// </summary>
        protected void OnNewStatusMessage()
        {
        }

        /// <summary>
        /// PublishNewStatusMessage
        /// </summary>
        protected void PublishNewStatusMessage(object sender, EventArgs e)
        {
            NewStatusMessage?.Invoke(sender, e);
        }

        /// <summary>
        /// PublishStatusMessageDebug
        /// </summary>
        protected void PublishStatusMessageDebug(string content, string id = null)
        {
            PublishStatusMessage(id, Constants.MDC_STATUSMESSAGE_INFO, content);
        }

        /// <summary>
        /// PublishStatusMessageWarn
        /// </summary>
        protected void PublishStatusMessageWarn(string content, string id = null)
        {
            PublishStatusMessage(id, Constants.MDC_STATUSMESSAGE_WARN, content);
        }

        /// <summary>
        /// PublishStatusMessageError
        /// </summary>
        protected void PublishStatusMessageError(string content, string id = null)
        {
            PublishStatusMessage(id, Constants.MDC_STATUSMESSAGE_ERROR, content);
        }

        /// <summary>
        /// PublishStatusMessage: the source is this screen's type and the id given, else its own Id.
        /// </summary>
        private void PublishStatusMessage(string id, string level, string content)
        {
            PublishNewStatusMessage(this, new EventArgsStatus(level, GetType().Name + " " + (id ?? Id), content));
        }

        #endregion

        #region UpdateConfiguration

        protected readonly Semaphore SemaphoreUpdateConfiguration = new Semaphore(1, 1);
        private readonly Queue<EventHandlerWrapper> queueUpdateConfiguration = new Queue<EventHandlerWrapper>();

        /// <summary>
        /// EventHandlerUpdateConfiguration, UpdateConfiguration EventHandler
        /// </summary>
        protected void EventHandler_UpdateConfiguration(object sender, EventArgs e)
        {
            Receive(queueUpdateConfiguration, sender, e, OnUpdateConfiguration);
        }

        /// <summary>
        /// OnUpdateConfiguration
        /// </summary>
        protected void OnUpdateConfiguration()
        {
            Drain(queueUpdateConfiguration, SemaphoreUpdateConfiguration, w => ProcessUpdateConfiguration(w.Sender, w.EventArgs));
        }

        /// <summary>
        /// ProcessUpdateConfiguration, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessUpdateConfiguration(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// InitDictCommandAction
        /// </summary>
        protected virtual void InitDictCommandAction()
        {
        }

        /// <summary>
        /// OnTimeout, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void OnTimeout()
        {
            // An active screen that hears nothing new for IsActiveTimeoutInMs becomes inactive; -1
            // keeps it active.
            if (IsActive && IsActiveTimeoutInMs >= 0 && (DateTime.Now - isActiveDateTimeUpdate).TotalMilliseconds > IsActiveTimeoutInMs)
                IsActive = false;
        }

        private readonly System.Timers.Timer timer;

        /// <summary>
        /// Interval of the timer in msec (default 100); Start starts the timer with it.
        /// </summary>
        protected int TimerInterval { get; set; } = 100;

        /// <summary>
        /// When a timer tick was last handled; kept by the screens that check it.
        /// </summary>
        protected DateTime TimerLastCheck { get; set; }

        /// <summary>
        /// Starts the timer with the interval given in msec.
        /// </summary>
        protected void InitTimerStart(int intervalInMs)
        {
            TimerInterval = intervalInMs;
            timer.Interval = intervalInMs;
            timer.Start();
        }

        protected void TimerStop()
        {
            timer.Stop();
        }

        /// <summary>
        /// Each timer tick; calls OnTimeout.
        /// </summary>
        protected virtual void EventHandler_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            OnTimeout();
        }

        /// <summary>
        /// Start: the worker thread, Open, then the timer.
        /// </summary>
        public override void Start()
        {
            base.Start();
            Open();
            InitTimerStart(TimerInterval);
        }

        /// <summary>
        /// Stop: the timer, Close, then the worker thread.
        /// </summary>
        public override void Stop()
        {
            TimerStop();
            Close();
            base.Stop();
        }

        /// <summary>
        /// The manager's FocusChanged: its sender is the screen that has the focus now.
        /// </summary>
        protected virtual void EventHandler_UiManager_FocusChanged(object sender, EventArgs e)
        {
            if (ReferenceEquals(sender, this))
                ProcessGotFocus(UiManager.DictionaryOf(e));
            else
                ProcessLostFocus();
        }

        /// <summary>
        /// ProcessGotFocus, this screen got the focus; dict is the request that asked for it, if any
        /// </summary>
        protected virtual void ProcessGotFocus(Dictionary<string, object> dict)
        {
        }

        /// <summary>
        /// ProcessLostFocus, another screen got the focus
        /// </summary>
        protected virtual void ProcessLostFocus()
        {
        }

        /// <summary>
        /// The manager's ConnectionDeviceStatusChanged
        /// </summary>
        protected virtual void EventHandler_UiManager_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Open
        /// </summary>
        protected virtual void Open()
        {
        }

        /// <summary>
        /// Close
        /// </summary>
        protected virtual void Close()
        {
        }

        /// <summary>
        /// Init
        /// </summary>
        public virtual bool Init(object o)
        {
            // The base reads its settings; the object passed in is not used here.
            return InitSettings();
        }

        /// <summary>
        /// InitSettings
        /// </summary>
        protected virtual bool InitSettings()
        {
            // The base always reports success for InitSettings.
            return true;
        }

        /// <summary>
        /// Liefert einen Dictionary mit den Parametern und den Werten zurück
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, object> GetParameter()
        {
            // Overrides the control version but still returns null, so callers must handle null
            // here too.
            return null;
        }

        /// <summary>
        /// EventHandlerCultureChanged
        /// </summary>
        private void EventHandler_CultureChanged(object sender, EventArgs e)
        {
            ProcessCultureChanged(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// ProcessCultureChanged, wird bei diesem Event aufgerufen
        /// </summary>
        protected virtual void ProcessCultureChanged(System.Globalization.CultureInfo cultrureInfo)
        {
        }
    }
}
