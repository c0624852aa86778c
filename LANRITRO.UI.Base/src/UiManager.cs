/*
 * Keeps the list of open screens (ListUIs) and relays events between the screens, the IO manager
 * and other publishers and its own subscribers. A request dictionary goes to Open, which either
 * finds an open screen with the same ID and matching parameters and raises FocusChanged for it, or
 * builds a new control from the type registered under the request's TYPE and adds it to ListUIs.
 * Each screen derived from BaseUserInterface is tied in on creation (back-reference, Init, event
 * relays, Start), and Close and Release undo this in reverse. For every publisher interface, a
 * SetEventPublisher overload subscribes a private handler that re-raises the event under this
 * manager's name with the original sender. Open and close requests that arrive as events are moved
 * onto the control's Dispatcher before they touch ListUIs. The type mappings must be registered
 * before Open can create anything.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using log4net;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.UI.Interfaces;

using LANRITRO.UI;
using LANRITRO.Devices;
using LANRITRO.Devices.Interfaces;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.Base.Interfaces;
using LANRITRO.Configuration;
using LANRITRO.IO;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI.Base.Messages;

namespace LANRITRO.UI
{
    public class UiManager : UserControl,
        IUiOpenRequestedEventPublisher, IUiOpenedEventPublisher, IUiClosedEventPublisher, ICommandEventEventPublisher,
        IEventPublisherNewStatusMessage, IEventPublisherAccessLevelChanged, IApplicationClosingEventPublisher,
        IEventPublisherApplicationRestartRequested, INewDeviceAddedEventPublisher,
        LANRITRO.Base.Interfaces.IEventPublisherCultureChanged
    {
        private readonly static log4net.ILog log = log4net.LogManager.GetLogger(typeof(UiManager));
        /// <summary>
        /// Static fields initialize in textual order, so this must stay above ListUIsProperty,
        /// whose registration uses it as the owner type; moved below, it would still be null at
        /// registration.
        /// </summary>
        private readonly static Type thisType = typeof(UiManager);

        /// <summary>
        /// Taken around the additions to ListUIs in CreateNewUserInterface.
        /// </summary>
        private readonly object lockerListUIs = new object();

        /// <summary>
        /// Registered without metadata, so the default value is null and ListUIs stays null until
        /// CreateNewUserInterface creates the first collection.
        /// </summary>
        public static readonly DependencyProperty ListUIsProperty = DependencyProperty.Register("ListUIs", typeof(ObservableCollection<UserControl>), thisType);

        /// <summary>
        /// Created on the first SetUserInterfaceMappingForTreeViewType call; null means no mapping
        /// has been registered.
        /// </summary>
        private Dictionary<string, Type> dictTreeTypeToUiType;
        /// <summary>
        /// Keys are compared with the ToString() of a request's TYPE by MapStringToType; null until
        /// the first SetUserInterfaceMappingForKey.
        /// </summary>
        private Dictionary<string, Type> dictStringuiType;
        /// <summary>
        /// Keyed by a screen type's full name; a true value makes opening that screen close every
        /// other one.
        /// </summary>
        private Dictionary<string, bool> dictUiIsOnlyUserInterface;

        /// <summary>
        /// The getter may return null; the readers in this class check for that before using it.
        /// </summary>
        public ObservableCollection<UserControl> ListUIs
        {
            get
            {
                return (ObservableCollection<UserControl>)GetValue(ListUIsProperty);
            }
            set
            {
                SetValue(ListUIsProperty, value);
            }
        }
        /// <summary>
        /// Fixed per instance at construction: "ID_" followed by a new GUID in its default
        /// hyphenated form.
        /// </summary>
        public string Id { get; } = $"ID_{Guid.NewGuid()}";
        


        /// <summary>
        /// Every instance starts out relaying the static access-level changes and the IO manager's
        /// events, before any publisher is added through AddEventPublishers.
        /// </summary>
        public UiManager()
        {
            AccessLevel.AccessLevelChanged += EventHandler_AccessLevelChanged;
            // The IO manager's news of the connections (adapters found) go on to the screens and trees.
            SetEventPublisher(Manager);
        }

        /// <summary>
        /// The one UiManager of the program (the same as Singleton&lt;UiManager&gt;.Instance).
        /// </summary>
        public static UiManager Default => Singleton<UiManager>.Instance;

        /// <summary>
        /// Returns Default, so both give the same instance.
        /// </summary>
        public static UiManager GetInstance() => Default;

        /// <summary>
        /// The manager of the IO devices the screens work with.
        /// </summary>
        public IoManager Manager => IoManager.Default;

        /// <summary>
        /// Culture of the user interface: setting it sets the culture of this thread and of new
        /// threads and raises CultureChanged.
        /// </summary>
        public CultureInfo Culture
        {
            // Reads the calling thread's UI culture, so from a thread that set its own culture
            // this can differ from the last value assigned here.
            get { return Thread.CurrentThread.CurrentUICulture; }
            set
            {
                // Both cultures are set: CurrentCulture drives number and date formatting (1.5
                // shows as "1,5" under de-DE) and CurrentUICulture drives resource lookup.
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                // The defaults reach threads started afterwards and threads that never set a
                // culture of their own; a thread that already set one keeps it.
                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                // Raised on the thread that assigned the culture, with this manager as sender; the
                // same event also carries culture changes relayed from added publishers.
                CultureChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the first open screen, else the first publisher added, that implements the
        /// interface of the name given; null when none does.
        /// </summary>
        public object GetImplementor(string interfaceName)
        {
            // The lock is held while FirstOrDefault enumerates the query, so the publisher list
            // cannot change mid-search; ListUIs is read as it stands. GetInterface accepts the
            // simple or namespace-qualified interface name and compares it case-sensitively.
            lock (publishers)
                return (ListUIs?.Cast<object>() ?? Enumerable.Empty<object>()).Concat(publishers)
                    .FirstOrDefault(p => p.GetType().GetInterface(interfaceName) != null);
        }

        /// <summary>
        /// Objects registered through AddEventPublishers, each held once; only GetImplementor reads
        /// it, and every access locks on the list itself.
        /// </summary>
        private readonly List<object> publishers = new List<object>();

        /// <summary>
        /// The dictionary an event carries (ObjectEventArgs), else null.
        /// </summary>
        internal static Dictionary<string, object> DictionaryOf(EventArgs e)
        {
            // Also null for a dictionary of another generic type, such as Dictionary<string,
            // string>; the callers treat null as nothing to act on.
            return (e as ObjectEventArgs)?.Object as Dictionary<string, object>;
        }

        /// <summary>
        /// Subscribes to every event the object publishes (one SetEventPublisher per publisher
        /// interface it implements), so the manager hands them on to its own subscribers.
        /// </summary>
        public void AddEventPublishers(object o)
        {
            // An object already in the list is not added twice, and its subscriptions are not
            // doubled either, because each SetEventPublisher removes its handler before adding it.
            // Only the list update is under the lock.
            lock (publishers)
                if (!publishers.Contains(o))
                    publishers.Add(o);
            // Each interface is tested on its own, so an object implementing several of them gets
            // one relay for each.
            if (o is IConnectionDeviceStatusChangedEventPublisher p1) SetEventPublisher(p1);
            if (o is IDeviceIdentifiedEventPublisher p2) SetEventPublisher(p2);
            if (o is IIsConnectedChangedEventPublisher p3) SetEventPublisher(p3);
            if (o is IIsActiveChangedEventPublisher p4) SetEventPublisher(p4);
            if (o is ICommandEventEventPublisher p5) SetEventPublisher(p5);
            if (o is IUpdateEventEventPublisher p6) SetEventPublisher(p6);
            if (o is IEventPublisherNewStatusMessage p7) SetEventPublisher(p7);
            if (o is IEventPublisherAccessLevelChanged p8) SetEventPublisher(p8);
            if (o is IApplicationCloseRequestedEventPublisher p9) SetEventPublisher(p9);
            if (o is IEventPublisherApplicationRestartRequested p10) SetEventPublisher(p10);
            if (o is LANRITRO.Base.Interfaces.IEventPublisherCultureChanged p11) SetEventPublisher(p11);
            if (o is IEventPublisherAssemblyLoadRequested p12) SetEventPublisher(p12);
            if (o is IDeviceStatusChangedEventPublisher p13) SetEventPublisher(p13);
            if (o is IFocusRequestedEventPublisher p14) SetEventPublisher(p14);
            if (o is INewDeviceRequestedEventPublisher p15) SetEventPublisher(p15);
            if (o is IUiCloseRequestedEventPublisher p16) SetEventPublisher(p16);
            if (o is IUiOpenRequestedEventPublisher p17) SetEventPublisher(p17);
            if (o is IUpdateConfigurationEventPublisher p18) SetEventPublisher(p18);
            if (o is ISelectEventEventPublisher p19) SetEventPublisher(p19);
            if (o is IUnSelectEventEventPublisher p20) SetEventPublisher(p20);
        }

        /// <summary>
        /// Undoes AddEventPublishers.
        /// </summary>
        public void RemoveEventPublishers(object o)
        {
            // Removes the first occurrence if present. Each RemoveEventPublisher detaches a
            // handler, and removing a handler that was never attached does nothing, so calling
            // this for an object never added has no effect.
            lock (publishers)
                publishers.Remove(o);
            if (o is IConnectionDeviceStatusChangedEventPublisher p1) RemoveEventPublisher(p1);
            if (o is IDeviceIdentifiedEventPublisher p2) RemoveEventPublisher(p2);
            if (o is IIsConnectedChangedEventPublisher p3) RemoveEventPublisher(p3);
            if (o is IIsActiveChangedEventPublisher p4) RemoveEventPublisher(p4);
            if (o is ICommandEventEventPublisher p5) RemoveEventPublisher(p5);
            if (o is IUpdateEventEventPublisher p6) RemoveEventPublisher(p6);
            if (o is IEventPublisherNewStatusMessage p7) RemoveEventPublisher(p7);
            if (o is IEventPublisherAccessLevelChanged p8) RemoveEventPublisher(p8);
            if (o is IApplicationCloseRequestedEventPublisher p9) RemoveEventPublisher(p9);
            if (o is IEventPublisherApplicationRestartRequested p10) RemoveEventPublisher(p10);
            if (o is LANRITRO.Base.Interfaces.IEventPublisherCultureChanged p11) RemoveEventPublisher(p11);
            if (o is IEventPublisherAssemblyLoadRequested p12) RemoveEventPublisher(p12);
            if (o is IDeviceStatusChangedEventPublisher p13) RemoveEventPublisher(p13);
            if (o is IFocusRequestedEventPublisher p14) RemoveEventPublisher(p14);
            if (o is INewDeviceRequestedEventPublisher p15) RemoveEventPublisher(p15);
            if (o is IUiCloseRequestedEventPublisher p16) RemoveEventPublisher(p16);
            if (o is IUiOpenRequestedEventPublisher p17) RemoveEventPublisher(p17);
            if (o is IUpdateConfigurationEventPublisher p18) RemoveEventPublisher(p18);
            if (o is ISelectEventEventPublisher p19) RemoveEventPublisher(p19);
            if (o is IUnSelectEventEventPublisher p20) RemoveEventPublisher(p20);
        }

        /// <summary>
        /// Opens the screen the dictionary asks for (Constants.TYPE, PARAMETER, NAME, ID) and returns
        /// its Id. An open screen with the same ID and parameters is not opened twice: it gets the
        /// focus. Null when no screen type is mapped for TYPE.
        /// </summary>
        public string Open(Dictionary<string, object> dict)
        {
            // Only a request with an ID entry can match an open screen. Example: {TYPE:"Trend",
            // ID:"T1"} opens a new screen with Id "T1" on the first call; the same request again
            // focuses it, returns "T1" and raises no UiOpened. dict must not be null.
            string id = CheckForExistingId(dict, ListUIs);
            if (id != null)
            {
                RequestFocus(id, dict);
                return id;
            }
            // A screen opened is brought to the front as one found open is.
            id = CreateNewUserInterface(dict);
            // Null when nothing was opened; then no FocusChanged is raised either.
            if (id != null)
                RequestFocus(id, dict);
            return id;
        }

        /// <summary>
        /// Raises FocusChanged with the screen itself as sender and the request wrapped in
        /// ObjectEventArgs. The first screen with that Id wins; nothing happens when ListUIs is
        /// null or no screen has the Id.
        /// </summary>
        private void RequestFocus(string id, Dictionary<string, object> dict)
        {
            UserControl uc = ListUIs?.FirstOrDefault(p => (p as IUiId)?.Id == id);
            if (uc != null)
                FocusChanged?.Invoke(uc, new ObjectEventArgs(dict));
        }

        /// <summary>
        /// Registering a key again replaces its type; the same holds for the two setters below.
        /// </summary>
        public void SetUserInterfaceMappingForTreeViewType(string type, Type userInterfaceType)
        {
            if (dictTreeTypeToUiType == null)
                dictTreeTypeToUiType = new Dictionary<string, Type>();

            dictTreeTypeToUiType[type]= userInterfaceType;
        }
        /// <summary>
        /// The key must equal the request's TYPE text exactly, case included.
        /// </summary>
        public void SetUserInterfaceMappingForKey(string key, Type userInterfaceType)
        {
            if (dictStringuiType == null)
                dictStringuiType = new Dictionary<string, Type>();

            dictStringuiType[key] = userInterfaceType;
        }
        /// <summary>
        /// False and no entry mean the same: the screen opens beside the others.
        /// </summary>
        public void SetMappingUserInterfaceIsOnlyUserInterface(string key, bool isOnlyUserInterface)
        {
            if (dictUiIsOnlyUserInterface == null)
                dictUiIsOnlyUserInterface = new Dictionary<string, bool>();

            dictUiIsOnlyUserInterface[key] = isOnlyUserInterface;
        }


        #region IConnectionDeviceEventPublisher

        public event EventHandler ConnectionDeviceStatusChanged;

        public void SetEventPublisher(IConnectionDeviceStatusChangedEventPublisher publisher)
        {
            // Delegates built from the same instance method on the same target compare equal, so
            // this removal finds an earlier subscription and one call after another still leaves a
            // single relay per publisher.
            publisher.ConnectionDeviceStatusChanged -= new EventHandler(EventHandler_ConnectionDeviceStatusChanged);
            publisher.ConnectionDeviceStatusChanged += new EventHandler(EventHandler_ConnectionDeviceStatusChanged);
        }
        public void RemoveEventPublisher(IConnectionDeviceStatusChangedEventPublisher publisher)
        {
            publisher.ConnectionDeviceStatusChanged -= new EventHandler(EventHandler_ConnectionDeviceStatusChanged);
        }

        /// <summary>
        /// Passes on the original sender and args, so subscribers see the device or screen that
        /// raised it, not the manager.
        /// </summary>
        private void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
            ConnectionDeviceStatusChanged?.Invoke(sender, e);
        }

        #endregion

        #region IDeviceIdentifiedEventPublisher

        public event EventHandler DeviceIdentified;

        public void SetEventPublisher(IDeviceIdentifiedEventPublisher publisher)
        {
            publisher.DeviceIdentified -= new EventHandler(EventHandler_DeviceIdentified);
            publisher.DeviceIdentified += new EventHandler(EventHandler_DeviceIdentified);
        }
        public void RemoveEventPublisher(IDeviceIdentifiedEventPublisher publisher)
        {
            publisher.DeviceIdentified -= new EventHandler(EventHandler_DeviceIdentified);
        }

        private void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
            // Runs synchronously on whatever thread the publisher raises on; a subscriber that
            // touches WPF controls has to marshal itself, unlike the open and close requests,
            // which this class moves onto the Dispatcher.
            DeviceIdentified?.Invoke(sender, e);
        }

        #endregion

        #region IIsConnectedChangedEventPublisher

        /// <summary>
        /// Raised once for each IsConnectedChanged of any publisher relayed here.
        /// </summary>
        public event EventHandler IsConnectedChanged;

        public void SetEventPublisher(IIsConnectedChangedEventPublisher publisher)
        {
            publisher.IsConnectedChanged -= new EventHandler(EventHandler_IsConnectedChanged);
            publisher.IsConnectedChanged += new EventHandler(EventHandler_IsConnectedChanged);
        }
        public void RemoveEventPublisher(IIsConnectedChangedEventPublisher publisher)
        {
            publisher.IsConnectedChanged -= new EventHandler(EventHandler_IsConnectedChanged);
        }

        private void EventHandler_IsConnectedChanged(object sender, EventArgs e)
        {
            IsConnectedChanged?.Invoke(sender, e);
        }

        #endregion

        #region IIsActiveChangedEventPublisher

        /// <summary>
        /// Raised once for each IsActiveChanged of any publisher relayed here.
        /// </summary>
        public event EventHandler IsActiveChanged;

        public void SetEventPublisher(IIsActiveChangedEventPublisher publisher)
        {
            publisher.IsActiveChanged -= new EventHandler(EventHandler_IsActiveChanged);
            publisher.IsActiveChanged += new EventHandler(EventHandler_IsActiveChanged);
        }
        public void RemoveEventPublisher(IIsActiveChangedEventPublisher publisher)
        {
            publisher.IsActiveChanged -= new EventHandler(EventHandler_IsActiveChanged);
        }

        private void EventHandler_IsActiveChanged(object sender, EventArgs e)
        {
            IsActiveChanged?.Invoke(sender, e);
        }

        #endregion

        #region ICommandEventEventPublisher

        /// <summary>
        /// Carries both relayed commands and the menu actions built by OnMenuActionCallSecure.
        /// </summary>
        public event EventHandler CommandEvent;

        public void SetEventPublisher(ICommandEventEventPublisher publisher)
        {
            publisher.CommandEvent -= new EventHandler(EventHandler_CommandEvent);
            publisher.CommandEvent += new EventHandler(EventHandler_CommandEvent);
        }
        public void RemoveEventPublisher(ICommandEventEventPublisher publisher)
        {
            publisher.CommandEvent -= new EventHandler(EventHandler_CommandEvent);
        }

        /// <summary>
        /// Protected, so a subclass can raise CommandEvent through the same path as a relayed
        /// publisher.
        /// </summary>
        protected void EventHandler_CommandEvent(object sender, EventArgs e)
        {
            CommandEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// What a screen's menu item asks for: the screen and the item's header.
        /// </summary>
        public class MenuActionCallSecureEventArgs : EventArgs
        {
            /// <summary>
            /// Source may be any object; only an IUiId source gives the command a screen Id.
            /// </summary>
            public MenuActionCallSecureEventArgs(object source, string action)
            {
                Source = source;
                Action = action;
            }

            public object Source { get; }

            public string Action { get; }
        }

        /// <summary>
        /// Hands a screen's menu action on as a command (the header) for that screen alone.
        /// </summary>
        public void OnMenuActionCallSecure(MenuActionCallSecureEventArgs e)
        {
            // Example: a screen with Id "T1" and the header "Export" yields CommandEvent with that
            // screen as sender, "Export" as the action and "T1" as the Id; a source that is not
            // IUiId gives a null Id.
            CommandEvent?.Invoke(e.Source, new UiCommandEventArgs(e.Action, (e.Source as IUiId)?.Id));
        }

        #endregion

        #region IUpdateEventEventPublisher

        /// <summary>
        /// Raised once for each UpdateEvent of any publisher relayed here.
        /// </summary>
        public event EventHandler UpdateEvent;

        public void SetEventPublisher(IUpdateEventEventPublisher publisher)
        {
            publisher.UpdateEvent -= new EventHandler(EventHandler_UpdateEvent);
            publisher.UpdateEvent += new EventHandler(EventHandler_UpdateEvent);
        }
        public void RemoveEventPublisher(IUpdateEventEventPublisher publisher)
        {
            publisher.UpdateEvent -= new EventHandler(EventHandler_UpdateEvent);
        }

        protected void EventHandler_UpdateEvent(object sender, EventArgs e)
        {
            UpdateEvent?.Invoke(sender, e);
        }

        #endregion

        #region IEventNewStatusMessage

        /// <summary>
        /// Raised both for relayed messages and by PublishStatusMessage, with this manager as
        /// sender.
        /// </summary>
        public event EventHandler NewStatusMessage;
        
        public void SetEventPublisher(IEventPublisherNewStatusMessage publisher)
        {
            publisher.NewStatusMessage -= new EventHandler(EventHandler_NewStatusMessage);
            publisher.NewStatusMessage += new EventHandler(EventHandler_NewStatusMessage);
        }
        public void RemoveEventPublisher(IEventPublisherNewStatusMessage publisher)
        {
            publisher.NewStatusMessage -= new EventHandler(EventHandler_NewStatusMessage);
        }

        private void EventHandler_NewStatusMessage(object sender, EventArgs e)
        {
            NewStatusMessage?.Invoke(sender, e);
        }

        #endregion

        #region IAccessLevelChangedEventPublisher

        /// <summary>
        /// Fed by the static AccessLevel event subscribed in the constructor and by every publisher
        /// relayed here.
        /// </summary>
        public event EventHandler AccessLevelChanged;
        public void SetEventPublisher(IEventPublisherAccessLevelChanged publisher)
        {
            publisher.AccessLevelChanged -= new EventHandler(EventHandler_AccessLevelChanged);
            publisher.AccessLevelChanged += new EventHandler(EventHandler_AccessLevelChanged);
        }
        public void RemoveEventPublisher(IEventPublisherAccessLevelChanged publisher)
        {
            publisher.AccessLevelChanged -= new EventHandler(EventHandler_AccessLevelChanged);
        }
        protected void EventHandler_AccessLevelChanged(object sender, EventArgs e)
        {
            AccessLevelChanged?.Invoke(sender, e);
        }

        #endregion

        #region IApplicationCloseRequestedEventPublisher

        /// <summary>
        /// Raised when a relayed publisher raises ApplicationCloseRequested; nothing lies between
        /// that request and this event.
        /// </summary>
        public event EventHandler ApplicationClosing;
        
        public void SetEventPublisher(IApplicationCloseRequestedEventPublisher publisher)
        {
            publisher.ApplicationCloseRequested -= new EventHandler(EventHandler_ApplicationCloseRequested);
            publisher.ApplicationCloseRequested += new EventHandler(EventHandler_ApplicationCloseRequested);
        }
        public void RemoveEventPublisher(IApplicationCloseRequestedEventPublisher publisher)
        {
            publisher.ApplicationCloseRequested -= new EventHandler(EventHandler_ApplicationCloseRequested);
        }

        private void EventHandler_ApplicationCloseRequested(object sender, EventArgs e)
        {
            ApplicationClosing?.Invoke(sender, e);
        }
        
        #endregion

        #region IEventPublisherApplicationRestartRequested

        /// <summary>
        /// Raised once for each ApplicationRestartRequested of any publisher relayed here.
        /// </summary>
        public event EventHandler ApplicationRestartRequested;

        public void SetEventPublisher(IEventPublisherApplicationRestartRequested publisher)
        {
            publisher.ApplicationRestartRequested -= new EventHandler(EventHandler_ApplicationRestartRequested);
            publisher.ApplicationRestartRequested += new EventHandler(EventHandler_ApplicationRestartRequested);
        }
        public void RemoveEventPublisher(IEventPublisherApplicationRestartRequested publisher)
        {
            publisher.ApplicationRestartRequested -= new EventHandler(EventHandler_ApplicationRestartRequested);
        }

        private void EventHandler_ApplicationRestartRequested(object sender, EventArgs e)
        {
            ApplicationRestartRequested?.Invoke(sender, e);
        }

        #endregion

        #region IEventPublisherCultureChanged

        /// <summary>
        /// Raised by the Culture setter and for culture changes relayed from publishers.
        /// </summary>
        public event EventHandler CultureChanged;

        public void SetEventPublisher(LANRITRO.Base.Interfaces.IEventPublisherCultureChanged publisher)
        {
            publisher.CultureChanged -= new EventHandler(EventHandler_CultureChanged);
            publisher.CultureChanged += new EventHandler(EventHandler_CultureChanged);
        }
        public void RemoveEventPublisher(LANRITRO.Base.Interfaces.IEventPublisherCultureChanged publisher)
        {
            publisher.CultureChanged -= new EventHandler(EventHandler_CultureChanged);
        }

        private void EventHandler_CultureChanged(object sender, EventArgs e)
        {
            CultureChanged?.Invoke(sender, e);
        }

        #endregion

        public void SetEventPublisher(IEventPublisherAssemblyLoadRequested publisher)
        {
            publisher.AssemblyLoadRequested -= new EventHandler(EventHandler_AssemblyLoadRequested);
            publisher.AssemblyLoadRequested += new EventHandler(EventHandler_AssemblyLoadRequested);
        }
        public void RemoveEventPublisher(IEventPublisherAssemblyLoadRequested publisher)
        {
            publisher.AssemblyLoadRequested -= new EventHandler(EventHandler_AssemblyLoadRequested);
        }
        private void EventHandler_AssemblyLoadRequested(object sender, EventArgs e)
        {
        }
        
        #region IDeviceStatusChangedEventPublisher

        /// <summary>
        /// Separate from ConnectionDeviceStatusChanged; each relays only its own publisher event.
        /// </summary>
        public event EventHandler DeviceStatusChanged;

        public void SetEventPublisher(IDeviceStatusChangedEventPublisher publisher)
        {
            publisher.DeviceStatusChanged -= new EventHandler(EventHandler_DeviceStatusChanged);
            publisher.DeviceStatusChanged += new EventHandler(EventHandler_DeviceStatusChanged);
        }
        public void RemoveEventPublisher(IDeviceStatusChangedEventPublisher publisher)
        {
            publisher.DeviceStatusChanged -= new EventHandler(EventHandler_DeviceStatusChanged);
        }

        private void EventHandler_DeviceStatusChanged(object sender, EventArgs e)
        {
            DeviceStatusChanged?.Invoke(sender, e);
        }

        #endregion

        #region IFocusRequestedEventPublisher

        /// <summary>
        /// Raised only by RequestFocus, with the focused screen as sender; publishers'
        /// FocusRequested events go to EventHandler_FocusRequested, not straight here.
        /// </summary>
        public event EventHandler FocusChanged;

        public void SetEventPublisher(IFocusRequestedEventPublisher publisher)
        {
            publisher.FocusRequested -= new EventHandler(EventHandler_FocusRequested);
            publisher.FocusRequested += new EventHandler(EventHandler_FocusRequested);
        }
        public void RemoveEventPublisher(IFocusRequestedEventPublisher publisher)
        {
            publisher.FocusRequested -= new EventHandler(EventHandler_FocusRequested);
        }

        /// <summary>
        /// The screen asked for (its dictionary, as for Open) gets the focus when it is open; when it
        /// is not, UiOpenRequested asks the host to open it.
        /// </summary>
        private void EventHandler_FocusRequested(object sender, EventArgs e)
        {
            // Unlike the open and close handlers this one is not dispatched, and reading ListUIs
            // (a dependency property) is only allowed on the control's own thread, so
            // FocusRequested has to be raised there.
            Dictionary<string, object> dict = DictionaryOf(e);
            if (dict == null)
                return;
            // A screen not yet open is not built here: UiOpenRequested goes out with this manager
            // as sender and the request's dictionary, leaving the opening to its subscribers.
            string id = CheckForExistingId(dict, ListUIs);
            if (id != null)
                RequestFocus(id, dict);
            else
                UiOpenRequested?.Invoke(this, new UiOpenRequestedEventArgs(dict));
        }

        #endregion

        
        #region INewDeviceRequestedEventPublisher

        /// <summary>
        /// Relays the publishers' NewDeviceRequested under the name NewDeviceAdded.
        /// </summary>
        public event EventHandler NewDeviceAdded;

        private void EventHandler_NewDeviceAdded(object sender, EventArgs e)
        {
            NewDeviceAdded?.Invoke(sender, e);
        }

        public void SetEventPublisher(INewDeviceRequestedEventPublisher publisher)
        {
            publisher.NewDeviceRequested -= new EventHandler(EventHandler_NewDeviceAdded);
            publisher.NewDeviceRequested += new EventHandler(EventHandler_NewDeviceAdded);
        }
        public void RemoveEventPublisher(INewDeviceRequestedEventPublisher publisher)
        {
            publisher.NewDeviceRequested -= new EventHandler(EventHandler_NewDeviceAdded);
        }

        #endregion
        
        #region IUiCloseRequestedEventPublisher

        public void SetEventPublisher(IUiCloseRequestedEventPublisher publisher)
        {
            publisher.UiCloseRequested -= new EventHandler(EventHandler_UiCloseRequested);
            publisher.UiCloseRequested += new EventHandler(EventHandler_UiCloseRequested);
        }
        public void RemoveEventPublisher(IUiCloseRequestedEventPublisher publisher)
        {
            publisher.UiCloseRequested -= new EventHandler(EventHandler_UiCloseRequested);
        }

        /// <summary>
        /// Closes the screen whose Id the request names (Constants.ID of its dictionary, else the
        /// sender's own Id).
        /// </summary>
        private void EventHandler_UiCloseRequested(object sender, EventArgs e)
        {
            // Example: a screen with Id "T1" that raises UiCloseRequested without a dictionary
            // closes itself. Dispatcher.Invoke blocks the raising thread until Close has run, and
            // runs it directly when already on the control's thread.
            string id = DictionaryOf(e)?.TryGetString(Constants.ID) ?? (sender as IUiId)?.Id;
            if (id != null)
                Dispatcher.Invoke(() => Close(id));
        }
        
        #endregion

        /// <summary>
        /// Closes at most one screen: the first IUiId control whose Id equals the argument exactly.
        /// An unknown Id or a null ListUIs changes nothing and raises no UiClosed. Controls that
        /// are not IUiId are skipped.
        /// </summary>
        public void Close(string idUserInterface)
        {
            if (ListUIs != null)
            {
                for (int i =0; i < ListUIs.Count;)
                {
                    if (ListUIs[i] is IUiId)
                    {
                        if ((ListUIs[i] as IUiId).Id == idUserInterface)
                        {
                            // The control leaves the list before Release, so while it stops a
                            // lookup by its Id, such as CheckForExistingId, no longer finds it.
                            var ui = ListUIs[i];
                            ListUIs.RemoveAt(i);
                            if (ui is BaseUserInterface bui)
                                Release(bui);

                            // The args carry nothing, so a subscriber cannot tell from them which
                            // screen closed.
                            if (UiClosed != null)
                                UiClosed(this, new EventArgs());

                            // only close one - so break
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// A screen that leaves ListUIs stops and no longer works with this manager.
        /// </summary>
        private void Release(BaseUserInterface bui)
        {
            // Stop runs while the relays are still attached, so anything the screen publishes
            // while stopping still reaches this manager's subscribers; RemoveEventPublishers then
            // also takes it out of GetImplementor's list.
            bui.Stop();
            RemoveEventPublishers(bui);
            bui.UiManager = null;
        }

        /// <summary>
        /// Raised by Close after the screen is removed and released.
        /// </summary>
        public event EventHandler UiClosed;
        /// <summary>
        /// Raised by CreateNewUserInterface for a new screen, not when an open screen is focused.
        /// </summary>
        public event EventHandler UiOpened;

        /// <summary>
        /// Raised with UiOpenRequestedEventArgs when a screen is asked for that is not open.
        /// </summary>
        public event EventHandler UiOpenRequested;

        #region IUiOpenRequestedEventPublisher

        /// <summary>
        /// Requests from publishers go to Open, while this manager's own UiOpenRequested is raised
        /// when a focus request finds nothing open.
        /// </summary>
        public void SetEventPublisher(IUiOpenRequestedEventPublisher publisher)
        {
            publisher.UiOpenRequested -= new EventHandler(EventHandler_UiOpenRequested);
            publisher.UiOpenRequested += new EventHandler(EventHandler_UiOpenRequested);
        }
        public void RemoveEventPublisher(IUiOpenRequestedEventPublisher publisher)
        {
            publisher.UiOpenRequested -= new EventHandler(EventHandler_UiOpenRequested);
        }

        /// <summary>
        /// Opens the screen the request's dictionary asks for (see Open), on this control's thread.
        /// </summary>
        private void EventHandler_UiOpenRequested(object sender, EventArgs e)
        {
            // Invoke is synchronous and the Id that Open returns is not passed back, so the
            // requester does not learn it.
            Dictionary<string, object> dict = DictionaryOf(e);
            if (dict != null)
                Dispatcher.Invoke(() => Open(dict));
        }

        #endregion

        #region IUpdateConfigurationEventPublisher

        /// <summary>
        /// Raised once for each UpdateConfiguration of any publisher relayed here.
        /// </summary>
        public event EventHandler UpdateConfiguration;

        public void SetEventPublisher(IUpdateConfigurationEventPublisher publisher)
        {
            publisher.UpdateConfiguration -= new EventHandler(EventHandler_UpdateConfiguration);
            publisher.UpdateConfiguration += new EventHandler(EventHandler_UpdateConfiguration);
        }
        public void RemoveEventPublisher(IUpdateConfigurationEventPublisher publisher)
        {
            publisher.UpdateConfiguration -= new EventHandler(EventHandler_UpdateConfiguration);
        }

        private void EventHandler_UpdateConfiguration(object sender, EventArgs e)
        {
            UpdateConfiguration?.Invoke(sender, e);
        }

        #endregion

        #region ISelectEventEventPublisher

        /// <summary>
        /// Raised once for each SelectEvent of any publisher relayed here.
        /// </summary>
        public event EventHandler SelectEvent;

        public void SetEventPublisher(ISelectEventEventPublisher publisher)
        {
            publisher.SelectEvent -= new EventHandler(EventHandler_SelectEvent);
            publisher.SelectEvent += new EventHandler(EventHandler_SelectEvent);
        }
        public void RemoveEventPublisher(ISelectEventEventPublisher publisher)
        {
            publisher.SelectEvent -= new EventHandler(EventHandler_SelectEvent);
        }
        protected void EventHandler_SelectEvent(object sender, EventArgs e)
        {
            SelectEvent?.Invoke(sender, e);
        }

        #endregion

        #region IUnSelectEventEventPublisher

        /// <summary>
        /// Raised once for each UnSelectEvent of any publisher relayed here.
        /// </summary>
        public event EventHandler UnSelectEvent;

        public void SetEventPublisher(IUnSelectEventEventPublisher publisher)
        {
            publisher.UnSelectEvent -= new EventHandler(EventHandler_UnSelectEvent);
            publisher.UnSelectEvent += new EventHandler(EventHandler_UnSelectEvent);
        }
        public void RemoveEventPublisher(IUnSelectEventEventPublisher publisher)
        {
            publisher.UnSelectEvent -= new EventHandler(EventHandler_UnSelectEvent);
        }
        protected void EventHandler_UnSelectEvent(object sender, EventArgs e)
        {
            UnSelectEvent?.Invoke(sender, e);
        }

        #endregion

        /// <summary>
        /// True when a non-null IUiId item has exactly this Id (ordinal string equality); false for
        /// a null list.
        /// </summary>
        private bool ExistsId(IList<object> list, string idUserInterface)
        {
            if (list == null)
                return false;

            foreach (var item in list)
            {
                if (item == null)
                    continue;

                if (item is IUiId)
                {
                    if ((item as IUiId).Id == idUserInterface)
                        return true;
                }
            }

            return false;
        }






        /// <summary>
        /// The TYPE value is compared by its ToString() text against the keys, case-sensitively.
        /// Returns null when TYPE is absent or has no entry, or nothing is mapped yet.
        /// </summary>
        private Type MapStringToType(Dictionary<string, Type> dictStringType, Dictionary<string, object> dict)
        {
            // A TYPE entry that is present must be non-null, since ToString() is called on it.
            if (dictStringType != null && dict.ContainsKey(Constants.TYPE))
            {
                var strType = dict[Constants.TYPE].ToString();

                // A missing key makes FirstOrDefault return the default pair, whose null Value
                // becomes the result. Example: keys {"Trend"} and TYPE "trend" give null.
                Type type = dictStringType.FirstOrDefault(p => p.Key == strType).Value;

                if (type != null)
                    return type;
            }

            return null;
        }

        /// <summary>
        /// Order matters: type lookup, construction, insertion into ListUIs, PARAMETER properties,
        /// Id, Name, then wiring and Start for a BaseUserInterface, then UiOpened. Returns null
        /// without side effects only when no type is mapped.
        /// </summary>
        private string CreateNewUserInterface(Dictionary<string, object> dict, bool publishUiOpenedEvent = true)
        {
            var tp = MapStringToType(dictStringuiType, dict);

            if (tp == null)
                return null;

            // The type needs a public parameterless constructor (else MissingMethodException) and
            // must derive from UserControl (else InvalidCastException). A WPF control belongs to
            // the thread that creates it, which is why the event paths call Open through the
            // Dispatcher.
            UserControl uc = (UserControl)Activator.CreateInstance(tp);

            if (uc == null)
                return null;

            // Stretched so the screen fills whatever space its host gives it.
            uc.VerticalAlignment = VerticalAlignment.Stretch;
            uc.HorizontalAlignment = HorizontalAlignment.Stretch;


            // The exclusive flag is looked up by the full type name (tp.ToString()), not by the
            // key passed in dict. SetMappingUserInterfaceIsOnlyUserInterface must therefore be
            // called with the type's full name for this to be true. A missing entry yields false,
            // and the control is then added beside the screens already open.
            if (ListUIs == null)
                ListUIs = new ObservableCollection<UserControl>();

            // Example: with [A, B] open, exclusive C is added to give [A, B, C]; the count 3
            // exceeds 1, so A and B are released, the list cleared and C added back, leaving [C].
            if (dictUiIsOnlyUserInterface != null && dictUiIsOnlyUserInterface.FirstOrDefault(p => p.Key == tp.ToString()).Value)
            {
                lock (lockerListUIs)
                {
                    ListUIs.Add(uc);
                    if (ListUIs.Count > 1)
                    {
                        // The others are stopped and unhooked like a closed screen but raise no
                        // UiClosed; controls not derived from BaseUserInterface are simply dropped
                        // by Clear.
                        foreach (var other in ListUIs.OfType<BaseUserInterface>().Where(p => p != uc).ToList())
                            Release(other);
                        ListUIs.Clear();
                        ListUIs.Add(uc);
                    }
                }
            }
            else
            {
                // The control enters ListUIs before its parameters, Id, Name and Init are applied,
                // so collection subscribers see it first with only what its constructor set.
                lock (lockerListUIs)
                    ListUIs.Add(uc);
            }

            // Tag holds the full type name, e.g. "LANRITRO.UI.SomeView", which is the same string
            // used for the exclusive-flag lookup above.
            uc.Tag = tp.ToString();

            if(dict.ContainsKey(Constants.PARAMETER))
            {
                // PARAMETER must be a Dictionary<string, object>. Each key is matched
                // case-sensitively to a public instance property and unknown keys are ignored.
                // Values are set without conversion: {"Channel": 3} sets an int property, while
                // "3" would throw ArgumentException, as does a property without a setter.
                foreach (var param in (Dictionary<string, object>)dict[Constants.PARAMETER])
                {
                    PropertyInfo propInfo = tp.GetProperty(param.Key);
                    if (propInfo != null)
                        propInfo.SetValue(uc, param.Value);
                }
            }

            // The ID of the request becomes the screen's Id, so a later request with that ID finds
            // it open. An Id already set by the control's constructor or by a PARAMETER entry is
            // kept. Only a null Id gets a fresh "ID_<guid>".
            if (uc is IUiId)
            {
                // Example: an ID of 42 (an int) gives Id "42", which CheckForExistingId later
                // matches through the same ToString().
                if ((uc as IUiId).Id == null && dict.ContainsKey(Constants.ID) && dict[Constants.ID] != null)
                    (uc as IUiId).Id = dict[Constants.ID].ToString();
                if((uc as IUiId).Id == null)
                    (uc as IUiId).Id = $"ID_{Guid.NewGuid()}";
            }

            if(dict.ContainsKey(Constants.NAME))
            {
                // Slashes and backslashes are removed, so "Line/1\A" becomes "Line1A"; other
                // characters not allowed in a WPF element name, such as spaces, still make the
                // Name setter throw ArgumentException.
                var strName = dict[Constants.NAME].ToString();
                if (!string.IsNullOrWhiteSpace(strName))                
                    uc.Name = strName.Replace("/",null).Replace(@"\", null);
            }


            // A screen works with this manager: it hears the manager's events, the manager hands on
            // what it publishes, and it runs until it is closed.
            if (uc is BaseUserInterface bui)
            {
                // The back-reference is set before Init, and the relays are attached after Init
                // and before Start, so whatever the screen publishes from Start on is handed on,
                // while events raised during Init do not yet pass through this manager.
                bui.UiManager = this;
                bui.Init(dict);
                AddEventPublishers(bui);
                bui.Start();
            }

            // Open uses the default, so every screen it creates raises UiOpened.
            if(publishUiOpenedEvent)
                UiOpened?.Invoke(this, new EventArgs());

            // Null also for a control that is not IUiId, even though it was added and started;
            // Open then raises no FocusChanged for it.
            return (uc as IUiId)?.Id;
        }
        /// <summary>
        /// Returns the Id of the first screen whose Id equals the request's ID text and whose
        /// parameters match; null when ListUIs is null, the request has no ID entry or nothing
        /// matches.
        /// </summary>
        private string CheckForExistingId(Dictionary<string, object> dict, IList<UserControl> usercontrols)
        {
            if(usercontrols != null)
            {
                foreach (var ucontrol in usercontrols)
                {
                    if(ucontrol is IUiId)
                    {
                        if(dict.ContainsKey(Constants.ID))
                        {
                            if ((ucontrol as IUiId).Id == dict[Constants.ID]?.ToString())
                            {
                                // The parameters asked for must match the screen's own where the
                                // screen compares them (an open request without PARAMETER matches
                                // any).
                                var requested = dict.ContainsKey(Constants.PARAMETER) ? (Dictionary<string, object>)dict[Constants.PARAMETER] : new Dictionary<string, object>();
                                // A screen without IHasGetParameterForComparison compares against
                                // an empty dictionary, and CheckParameterMatch skips keys the
                                // screen lacks, so such a screen matches any parameters once its
                                // ID matches.
                                var own = (ucontrol as IHasGetParameterForComparison)?.GetParameterForComparison() ?? new Dictionary<string, object>();
                                if (CheckParameterMatch(requested, own))
                                    return (ucontrol as IUiId).Id;
                            }
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Every key of dictA that dictB also holds must match; a key dictB lacks is not compared
        /// (a menu tab's MenuTabSender, which no screen compares). A null value in dictB counts as
        /// a match for that key. Otherwise the values are compared by their ToString() text, so 1
        /// and "1" are equal. A null dictA gives false, and an empty dictA gives true.
        /// </summary>
        private bool CheckParameterMatch(Dictionary<string, object> dictA, Dictionary<string, object> dictB)
        {
            // Example: requested {Channel: 1, MenuTabSender: x} against own {Channel: "1"} skips
            // MenuTabSender and compares "1" with "1", giving true; requested {Channel: 2} gives
            // false. dictB must not be null; the shown caller always passes a dictionary.
            if (dictA != null)
            {
                foreach (var item in dictA)
                {
                    //no key, nothing to compare
                    if (dictB.ContainsKey(item.Key) == false)
                        continue;

                    // check value for key(if null - no match)
                    if (dictB[item.Key] != null)
                    {
                        if (item.Value != null)
                        {
                            if (dictB[item.Key].ToString() != item.Value.ToString())
                                return false;
                        }
                        else
                        {
                            // A requested null against a screen value is a mismatch whenever that
                            // value's ToString() is non-null.
                            if (dictB[item.Key].ToString() != null)
                                return false;
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The event is copied to a local first, so a subscriber removed between the check and the
        /// call cannot cause a null reference. The source text is the runtime type's full name, so
        /// a subclass reports its own name.
        /// </summary>
        private void PublishStatusMessage(string level, string text)
        {
            var deviceStatusMsgEvent = NewStatusMessage;
            if (deviceStatusMsgEvent != null)
                deviceStatusMsgEvent(this, new EventArgsStatus(level, this.GetType().ToString(), text));
        }

        private void PublishStatusMessageDebug(string text)
        {
            PublishStatusMessage(Constants.MDC_STATUSMESSAGE_INFO, text);
        }
        private void PublishStatusMessageError(string text)
        {
            PublishStatusMessage(Constants.MDC_STATUSMESSAGE_ERROR, text);
        }
    }
}
