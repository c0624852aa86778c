/*
 * A base class for nodes of a WPF project tree, derived from TreeViewItem; subclasses add their
 * own content and behaviour. For each publisher interface it implements, it offers a
 * SetEventPublisher/RemoveEventPublisher pair that attaches a private handler to another
 * publisher. That handler either copies a state (focus, connection, activity) onto this node's own
 * properties, or passes the event to a protected virtual hook. Some events are raised again to
 * this node's own subscribers with the original sender, so nodes that subscribe to each other form
 * a chain. Focus is shown as a coloured border. A right-click opens the node's ContextMenu in a
 * popup, and ToXElement overloads turn the node and its child items into XML.
 */
using LANRITRO.Base;
using LANRITRO.Base.Interfaces;
using LANRITRO.Devices;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI.Interfaces;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LANRITRO.ConfigurationData;

namespace LANRITRO.UI.ProjectOverview
{
    /// <summary>
    /// Diese Klasse beinhaltet Rudimente und Import von der Projektbaum Umsetzung
    /// </summary>
    public partial class TreeViewItemBase : TreeViewItem,
        IEventPublisherCultureChanged,
        IIdentifiable,
        IInitializeable,
        IToXElement,
        IDeviceIdentifiedEventPublisher,
        IConnectionDeviceStatusChangedEventPublisher,
        IDeviceStatusChangedEventPublisher,
        IApplicationClosingEventPublisher,
        ICommandEventEventPublisher,
        IEventPublisherAccessLevelChanged,
        IFocusChangedEventPublisher,
        IFocusRequestedEventPublisher,
        IHasGetParameter,
        IHasProjectId,
        IIsActiveChangedEventPublisher,
        IIsConnectedChangedEventPublisher,
        INewDeviceAddedEventPublisher,
        ISelectEventEventPublisher,
        IUnSelectEventEventPublisher,
        IUiClosedEventPublisher,
        IUiOpenedEventPublisher,
        IUpdateConfigurationEventPublisher,
        IUpdateEventEventPublisher
    {
        /// <summary>
        /// Set once in the constructor from LogHelper.GetLogger and protected, so subclasses write
        /// to the same logger.
        /// </summary>
        protected readonly ILog Log;

        private readonly string lockUpdatePosition = "LockUpdatePosition";

        private string methodName;

        /// <summary>
        /// Backing field for HasFocus; it changes only through the HasFocus setter, so the border
        /// update in ProcessHasFocusChanged is not skipped.
        /// </summary>
        private bool hasFocus;
        /// <summary>
        /// Only this class and its subclasses can assign the Id; other code can only read it.
        /// </summary>
        public string Id
        {
            get;
            protected set;
        }

        /// <summary>
        /// Backing field for IsConnected; it is written only by the private setter, which raises
        /// IsConnectedChanged.
        /// </summary>
        private bool isConnected;
        
        public string IdUserInterface
        {
            get;
            set;
        }
        
        /// <summary>
        /// Backing field for IsActive; it is written only by the private setter, which raises
        /// IsActiveChanged.
        /// </summary>
        private bool isActive;
        /// <summary>
        /// The setter compares before assigning, so ProcessHasFocusChanged runs only on a real
        /// change: setting true twice in a row updates the border once.
        /// </summary>
        public bool HasFocus
        {
            get => hasFocus;
            protected set
            {
                if(hasFocus != value)
                {
                    hasFocus = value;
                    ProcessHasFocusChanged(hasFocus);
                }
            }
        }

        /// <summary>
        /// Focus is shown by the border alone: the brush comes from
        /// ProjectOverviewBase.GetBorderBrush when focused and is null otherwise. The thickness of
        /// 2 set in the constructor stays in both cases, so the layout does not shift when focus
        /// moves.
        /// </summary>
        protected void ProcessHasFocusChanged(bool hasFocus)
        {
            if(hasFocus)
            {
                //Focus
                this.BorderBrush = ProjectOverviewBase.GetBorderBrush();
            }
            else
            {
                //No Focus
                this.BorderBrush = null;
            }
        }

        /// <summary>
        /// Mirrors the state of the publisher passed to
        /// SetEventPublisher(IIsConnectedChangedEventPublisher). The setter raises
        /// IsConnectedChanged with this node as sender. A node subscribed to this one can therefore
        /// cast the sender and read IsConnected in the same way, so the state passes down a chain
        /// of nodes.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            private set
            {
                if(isConnected != value)
                {
                    isConnected = value;
                    // An event with no subscribers is null, and invoking it would throw a
                    // NullReferenceException.
                    if(IsConnectedChanged != null)
                    {
                        IsConnectedChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Works like IsConnected: it is set only from EventHandler_IsActiveChanged, and
        /// IsActiveChanged fires only when the value actually changes.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            private set
            {
                if(isActive != value)
                {
                    isActive = value;
                    if(IsActiveChanged != null)
                    {
                        IsActiveChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        private string projectId;

        public string ProjectId
        {
            get
            {
                return projectId;
            }
            set
            {
                projectId = value;
            }
        }

        /// <summary>
        /// Created empty in the constructor and readonly, so subclasses can add entries but cannot
        /// replace the dictionary.
        /// </summary>
        protected readonly Dictionary<string, Type> DictKeyType;

        /// <summary>
        /// Protected, so only subclasses create nodes; it wires the focus, mouse and key handlers
        /// that every node shares.
        /// </summary>
        protected TreeViewItemBase()
        {
            Log = LogHelper.GetLogger();

            this.BorderThickness = new Thickness(2);

            this.GotFocus += GotFocusHandler;
            this.LostFocus += LostFocusHandler;

            this.MouseRightButtonDown += EventHandlerMouseRightButtonDown;
            this.MouseMove += EventHandlerMouseMove;

            // Registered with handledEventsToo set to true, so this handler still receives KeyDown
            // when a child element has already marked the event handled.
            this.AddHandler(
               KeyDownEvent,
               new KeyEventHandler(EventHandler_KeyDown),
               true
               );

            DictKeyType = new Dictionary<string, Type>();
        }

        private string userInterfaceType;

        public string UserInterfaceType
        {
            get
            {
                return userInterfaceType;
            }
            set
            {
                userInterfaceType = value;
            }
        }

        /// <summary>
        /// The last known top coordinate, returned when Canvas.Top is not set on this element.
        /// </summary>
        private int position;

        /// <summary>
        /// Canvas.Top is NaN when unset; the getter then falls back to the cached field. The cast
        /// truncates while Convert.ToInt32 rounds, so for a top of 42.7 the cache holds 42 and the
        /// getter returns 43.
        /// </summary>
        public int Position
        {
            get
            {
                double top = (double)this.GetValue(Canvas.TopProperty);
                if(double.IsNaN(top))
                {
                    return position;
                }
                position = (int)top;
                return Convert.ToInt32(top);
            }
            // Writes both the cache and Canvas.Top, so the value reads back even before the node
            // is placed on a Canvas.
            set
            {
                position = value;
                this.SetValue(Canvas.TopProperty, (double)value);
            }
        }

        /// <summary>
        /// The popup holds the ContextMenu; a new one is built on each right-click while no popup
        /// is open.
        /// </summary>
        private Popup popup;

        /// <summary>
        /// alle Parameter die Vom TreeView kommen.
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetParameter()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            return dict;
        }

        /// <summary>
        /// The base accepts any argument and reports success; subclasses override it to do their
        /// own initialisation and return false on failure.
        /// </summary>
        public virtual bool Init(object o)
        {
            return true;
        }

        private void EventHandler_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Focusing first lets GotFocusHandler set HasFocus, so the border shows before the menu
        /// opens. Marking the event handled stops ancestor tree items from reacting to the same
        /// click.
        /// </summary>
        private void EventHandlerMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Log.Debug("EventHandlerMouseRightButtonDown");

            TreeViewItemBase item = this;
            item.Focus();
            e.Handled = true;

            this.HandlePopup(item);
        }

        private void EventHandlerMouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// das ContextMenu
        /// </summary>
        /// <param name="uielement"></param>
        private void HandlePopup(UIElement uielement)
        {
            // A right-click while the popup is still open does nothing.
            if(popup == null || popup.IsOpen == false)
            {
                // The node's ContextMenu becomes the popup's content instead of opening as a
                // normal context menu; if it is null, the popup opens empty.
                ContextMenu contextmenu = this.ContextMenu;

                if(popup != null)
                {
                    // An element can have only one logical parent, so the menu is detached from
                    // the old popup before the new popup takes it as its child.
                    popup.Child = null;
                }

                popup = new Popup();

                popup.Child = contextmenu;

                // The popup closes as soon as the mouse leaves it.
                popup.MouseLeave += (s, ea) =>
                {
                    popup.IsOpen = false;
                };

                popup.IsOpen = true;
                popup.Placement = PlacementMode.MousePoint;
                popup.PlacementTarget = uielement;
                popup.AllowsTransparency = true;
                popup.PopupAnimation = PopupAnimation.Fade;
            }
        }

        public virtual XElement ToXElement()
        {
            return ToXElement(0);
        }

        /// <summary>
        /// Creates an empty "template" element and hands it to the three-argument overload. That
        /// overload is the one subclasses override to fill in or replace the element; the base
        /// result is an empty template element.
        /// </summary>
        public virtual XElement ToXElement(int index)
        {
            XElement element = new XElement("template");

            element = ToXElement(index, element);

            return element;
        }

        public virtual XElement ToXElement(int index, XElement xelement)
        {

            return xelement;
        }

        /// <summary>
        /// Serialises each child item that is a TreeViewItemBase and appends it to the element
        /// passed in, which is also returned. The index counts every item, so for the items [A, a
        /// string, B], A gets 0 and B gets 2, matching their positions in Items.
        /// </summary>
        protected static XElement ToXElement(XElement element, ItemsControl itemscontrol)
        {
            int index = 0;

            foreach(var item in itemscontrol.Items)
            {
                TreeViewItemBase treeviewitembase = item as TreeViewItemBase;
                if(treeviewitembase != null)
                {
                    XElement notUsedNode = treeviewitembase.ToXElement(index);

                    element.Add(notUsedNode);
                }
                index = index + 1;
            }
            return element;
        }

        public event EventHandler AccessLevelChanged;

        /// <summary>
        /// Each Set/Remove pair attaches or detaches one of this node's handlers on the given
        /// publisher. Calling Set twice subscribes twice, so the handler then runs twice per event.
        /// Until Remove is called, the publisher keeps a reference to this node.
        /// </summary>
        public void SetEventPublisher(IEventPublisherAccessLevelChanged publisher)
        {
            Log.Debug("AddHandler(AccessLevelEvent,new Handler(OnUserAccessLevelChanged)");

            publisher.AccessLevelChanged += EventHandler_AccessLevelChanged;
        }

        public void RemoveEventPublisher(IEventPublisherAccessLevelChanged publisher)
        {
            Log.Debug("RemoveHandler(AccessLevelEvent,new Handler(OnUserAccessLevelChanged)");

            publisher.AccessLevelChanged -= EventHandler_AccessLevelChanged;
        }

        private void EventHandler_AccessLevelChanged(object sender, EventArgs e)
        {
            ProcessAccessLevelChanged(sender, e);
        }

        /// <summary>
        /// Override point for reacting to an access level change; the base does nothing.
        /// </summary>
        protected virtual void ProcessAccessLevelChanged(object sender, EventArgs e)
        {

        }

        public event EventHandler FocusChanged;

        public void SetEventPublisher(IFocusChangedEventPublisher publisher)
        {
            publisher.FocusChanged += EventHandlerFocusChanged;
        }
        public void RemoveEventPublisher(IFocusChangedEventPublisher publisher)
        {
            publisher.FocusChanged -= EventHandlerFocusChanged;
        }

        /// <summary>
        /// Casts the sender, so an event raised with a sender that is not an
        /// IFocusChangedEventPublisher throws InvalidCastException. The copied value goes through
        /// the HasFocus setter and updates the border.
        /// </summary>
        protected void EventHandlerFocusChanged(object sender, EventArgs e)
        {
            IFocusChangedEventPublisher iFocusChangedEventPublisher = (IFocusChangedEventPublisher)sender;
            HasFocus = iFocusChangedEventPublisher.HasFocus;
        }

        public event EventHandler IsConnectedChanged;


        public void SetEventPublisher(IIsConnectedChangedEventPublisher publisher)
        {
            publisher.IsConnectedChanged += EventHandlerIsConnectedChanged;
        }

        public void RemoveEventPublisher(IIsConnectedChangedEventPublisher publisher)
        {
            publisher.IsConnectedChanged -= EventHandlerIsConnectedChanged;
        }

        /// <summary>
        /// Casts the sender like the focus handler, and the value then passes on through
        /// IsConnected to this node's own IsConnectedChanged subscribers.
        /// </summary>
        private void EventHandlerIsConnectedChanged(object sender, EventArgs e)
        {
            IIsConnectedChangedEventPublisher iIsConnectedChangedEventPublisher = (IIsConnectedChangedEventPublisher)sender;
            IsConnected = iIsConnectedChangedEventPublisher.IsConnected;
        }

        public event EventHandler CultureChanged;

        public void SetEventPublisher(IEventPublisherCultureChanged publisher)
        {
            publisher.CultureChanged += EventHandlerCultureChanged;
        }
        public void RemoveEventPublisher(IEventPublisherCultureChanged publisher)
        {
            publisher.CultureChanged -= EventHandlerCultureChanged;
        }

        /// <summary>
        /// Ignores the sender and arguments and passes the current UI culture of the calling thread
        /// to the hook.
        /// </summary>
        private void EventHandlerCultureChanged(object sender, EventArgs e)
        {
            ProcessCultureChanged(CultureInfo.CurrentUICulture);
        }

        protected virtual void ProcessCultureChanged(CultureInfo cultureInfo)
        {

        }

        public event EventHandler NewDeviceAdded;

        public void SetEventPublisher(INewDeviceAddedEventPublisher publisher)
        {
            publisher.NewDeviceAdded += EventHandler_NewDeviceAdded;
        }

        public void RemoveEventPublisher(INewDeviceAddedEventPublisher publisher)
        {
            publisher.NewDeviceAdded -= EventHandler_NewDeviceAdded;
        }

        /// <summary>
        /// Override point; the base ignores the event.
        /// </summary>
        protected virtual void EventHandler_NewDeviceAdded(object sender, EventArgs e)
        {

        }

        public event EventHandler UiClosed;

        public void SetEventPublisher(IUiClosedEventPublisher publisher)
        {
            publisher.UiClosed += EventHandler_UiClosed;
        }
        public void RemoveEventPublisher(IUiClosedEventPublisher publisher)
        {
            publisher.UiClosed -= EventHandler_UiClosed;
        }

        protected virtual void EventHandler_UiClosed(object sender, EventArgs e)
        {

        }

        public event EventHandler ConnectionDeviceStatusChanged;

        protected void OnConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
            IHasStatus statefuldevice = sender as IHasStatus;

            if(statefuldevice != null)
            {

            }
        }

        public void SetEventPublisher(IConnectionDeviceStatusChangedEventPublisher publisher)
        {
            publisher.ConnectionDeviceStatusChanged += EventHandler_ConnectionDeviceStatusChanged;
        }
        public void RemoveEventPublisher(IConnectionDeviceStatusChangedEventPublisher publisher)
        {
            publisher.ConnectionDeviceStatusChanged -= EventHandler_ConnectionDeviceStatusChanged;
        }

        protected virtual void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {

        }

        public event EventHandler DeviceIdentified;

        /// <summary>
        /// Gebe den eigenen EventHandler nach aussen preis
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnDeviceIdentified(object sender, EventArgs e)
        {
            Log.Debug("OnDeviceIdentified");
        }

        public void SetEventPublisher(IDeviceIdentifiedEventPublisher publisher)
        {
            publisher.DeviceIdentified += EventHandler_DeviceIdentified;
        }

        public void RemoveEventPublisher(IDeviceIdentifiedEventPublisher publisher)
        {
            publisher.DeviceIdentified -= EventHandler_DeviceIdentified;
        }

        /// <summary>
        /// The base routes the event to OnDeviceIdentified, which only logs; an override can
        /// replace that routing.
        /// </summary>
        protected virtual void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
            OnDeviceIdentified(sender, e);
        }

        public event EventHandler DeviceStatusChanged;
        public void OnDeviceStatusChanged(object sender, EventArgs e)
        {
            Log.Debug("OnDeviceStatusChanged");
        }

        public void SetEventPublisher(IDeviceStatusChangedEventPublisher publisher)
        {
            publisher.DeviceStatusChanged += EventHandler_DeviceStatusChanged;
        }

        public void RemoveEventPublisher(IDeviceStatusChangedEventPublisher publisher)
        {
            publisher.DeviceStatusChanged -= EventHandler_DeviceStatusChanged;
        }

        /// <summary>
        /// The base routes the event to OnDeviceStatusChanged, which only logs.
        /// </summary>
        protected virtual void EventHandler_DeviceStatusChanged(object sender, EventArgs e)
        {
            OnDeviceStatusChanged(sender, e);
        }

        public event EventHandler UpdateEvent;

        public void SetEventPublisher(IUpdateEventEventPublisher publisher)
        {
            publisher.UpdateEvent += EventHandler_UpdateEvent;
        }

        public void RemoveEventPublisher(IUpdateEventEventPublisher publisher)
        {
            publisher.UpdateEvent -= EventHandler_UpdateEvent;
        }

        private void EventHandler_UpdateEvent(object sender, EventArgs e)
        {
            ProcessUpdateEvent(sender, e);
        }

        protected virtual void ProcessUpdateEvent(object sender, EventArgs e) { }

        /// <summary>
        /// Raises UpdateEvent with the caller's sender, and logs only when there is at least one
        /// subscriber. Nodes that subscribed to this one get the call in ProcessUpdateEvent.
        /// </summary>
        protected void PublishUpdateEvent(object sender, EventArgs e)
        {
            if(UpdateEvent != null)
            {
                Log.Debug("MachFike PublishUpdateEvent");
                UpdateEvent(sender, e);
            }
        }

        public event EventHandler UpdateConfiguration;

        public void SetEventPublisher(IUpdateConfigurationEventPublisher publisher)
        {
            publisher.UpdateConfiguration += EventHandler_UpdateConfiguration;
        }

        public void RemoveEventPublisher(IUpdateConfigurationEventPublisher publisher)
        {
            publisher.UpdateConfiguration -= EventHandler_UpdateConfiguration;
        }

        private void EventHandler_UpdateConfiguration(object sender, EventArgs e)
        {
            ProcessUpdateConfiguration(sender, e);
        }

        protected virtual void ProcessUpdateConfiguration(object sender, EventArgs e)
        {

        }

        public event EventHandler CommandEvent;

        public void SetEventPublisher(ICommandEventEventPublisher publisher)
        {
            publisher.CommandEvent += EventHandler_CommandEvent;
        }

        public void RemoveEventPublisher(ICommandEventEventPublisher publisher)
        {
            publisher.CommandEvent -= EventHandler_CommandEvent;
        }

        /// <summary>
        /// Not virtual; subclasses change behaviour through ProcessCommandEvent instead.
        /// </summary>
        protected void EventHandler_CommandEvent(object sender, EventArgs e)
        {
            ProcessCommandEvent(sender, e);
        }

        protected virtual void ProcessCommandEvent(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// mit diesen Ereignis können UserControl hoch geeicht werden.
        /// </summary>
        public event EventHandler UiOpened;

        /// <summary>
        /// Raises UiOpened to this node's subscribers and keeps the original sender, so the
        /// receivers see who opened the UI.
        /// </summary>
        protected void OnUiOpened(object sender, EventArgs e)
        {
            if(UiOpened != null)
            {
                UiOpened(sender, e);
            }
        }

        public void SetEventPublisher(IUiOpenedEventPublisher publisher)
        {
            publisher.UiOpened += EventHandler_UiOpened;
        }
        public void RemoveEventPublisher(IUiOpenedEventPublisher publisher)
        {
            publisher.UiOpened -= EventHandler_UiOpened;
        }

        private void EventHandler_UiOpened(object sender, EventArgs e)
        {
            ProcessUiOpened(sender, e);
        }

        /// <summary>
        /// The base forwards the event to this node's own subscribers, so UiOpened travels down the
        /// chain. An override that does not call the base stops it here.
        /// </summary>
        protected virtual void ProcessUiOpened(object sender, EventArgs e)
        {
            OnUiOpened(sender, e);
        }

        public event EventHandler IsActiveChanged;


        public void SetEventPublisher(IIsActiveChangedEventPublisher publisher)
        {
            publisher.IsActiveChanged += EventHandler_IsActiveChanged;
        }

        public void RemoveEventPublisher(IIsActiveChangedEventPublisher publisher)
        {
            publisher.IsActiveChanged -= EventHandler_IsActiveChanged;
        }

        /// <summary>
        /// Casts the sender the same way as EventHandlerIsConnectedChanged, so the same rule
        /// applies to its type.
        /// </summary>
        private void EventHandler_IsActiveChanged(object sender, EventArgs e)
        {
            IIsActiveChangedEventPublisher iIsActiveChangedEventPublisher = (IIsActiveChangedEventPublisher)sender;
            IsActive = iIsActiveChangedEventPublisher.IsActive;
        }

        public event EventHandler ApplicationClosing;


        public void SetEventPublisher(IApplicationClosingEventPublisher publisher)
        {
            publisher.ApplicationClosing += EventHandler_ApplicationClosing;
        }

        public void RemoveEventPublisher(IApplicationClosingEventPublisher publisher)
        {
            publisher.ApplicationClosing -= EventHandler_ApplicationClosing;
        }

        /// <summary>
        /// Abfangen des Event vom Parent
        /// an Kind weiter geben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventHandler_ApplicationClosing(object sender, EventArgs e)
        {
            // The method name is logged twice, once through the MethodBase string and once as the
            // plain name.
            var m = MethodInfo.GetCurrentMethod().Name;
            Log.Debug(MethodInfo.GetCurrentMethod() + "()");
            Log.Debug($"{m}");

            // Passing the original sender on lets every node down the chain see where the closing
            // started.
            if(ApplicationClosing != null)
            {
                ApplicationClosing(sender, e);
            }
        }

        public event EventHandler FocusRequested;

        /// <summary>
        /// Public, so other code can ask this node to report a focus request; RemoveItem uses it as
        /// well.
        /// </summary>
        public void OnFocusRequested(object sender, EventArgs e)
        {
            if(FocusRequested != null)
            {
                FocusRequested(sender, e);
            }
        }

        /// <summary>
        /// Abfangen des Event im Kind rauf an Parent geben
        /// Commands heraufreichen
        /// </summary>
        public event EventHandler SelectEvent;

        /// <summary>
        /// von rechts unten nach links oben
        /// beim SaveAs benötigt zur Commandomeldung `Selected`.
        /// wird von der Function ExecuteCommand Einplaziert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnSelectEvent(object sender, EventArgs e)
        {
            // Virtual: an override that does not call the base stops SelectEvent from reaching
            // this node's subscribers.
            if(this.SelectEvent != null)
            {
                this.SelectEvent(sender, e);
            }
        }

        /// <summary>
        /// wie OnSelectEvent
        /// </summary>
        public event EventHandler UnSelectEvent;

        /// <summary>
        /// Passes the event on with the original sender, the same as OnSelectEvent.
        /// </summary>
        public virtual void OnUnSelectEvent(object sender, EventArgs e)
        {
            if(this.UnSelectEvent != null)
            {
                this.UnSelectEvent(sender, e);
            }
        }

        /// <summary>
        /// ausgewähltes Element
        /// einheitliches vorgehen beim erhalten des Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GotFocusHandler(object sender, RoutedEventArgs e)
        {
            // Every focus gain goes through the HasFocus setter, so the border is set in one
            // place.
            HasFocus = true;
        }

        private void LostFocusHandler(object sender, RoutedEventArgs e)
        {
            //LostFocus:Event tritt ein, wenn ein WPF-Element den Fokus verliert.
            HasFocus = false;
        }

        /// <summary>
        /// Builds a datum element with type and id attributes. The value attribute is left out when
        /// value is null, because XAttribute rejects a null value; a null type or id makes
        /// XAttribute throw.
        /// </summary>
        protected static XElement GetDatum(string type, string id, string value)
        {
            XElement element = new XElement(ConfigurationIo.DATUM);
            element.Add(new XAttribute(ConfigurationIo.TYPE, type));
            element.Add(new XAttribute(ConfigurationIo.ID, id));
            if(value != null)
            {
                element.Add(new XAttribute(ConfigurationIo.VALUE, value));
            }
            return element;
        }

        /// <summary>
        /// Override point; the base does nothing.
        /// </summary>
        protected virtual void PropertyChanged()
        {
        }

        /// <summary>
        /// The base ignores the id and only raises FocusRequested with this node as sender;
        /// subclasses override this to remove the matching item.
        /// </summary>
        public virtual void RemoveItem(string id)
        {
            OnFocusRequested(this, EventArgs.Empty);
        }
    }
}
