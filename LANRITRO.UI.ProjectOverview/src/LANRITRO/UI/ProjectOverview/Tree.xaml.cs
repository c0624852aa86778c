/*
 * A WPF user control that shows one root tree item and re-raises that item's events as its own, so
 * a UI manager can listen to the whole tree through a single publisher. The constructor takes the
 * manager from UiManager.GetInstance, stores the root, subscribes a forwarding handler to each
 * root event whose publisher interface the root implements, builds the XAML and puts the root into
 * the tree view. Each forwarding handler raises the Tree's matching public event with the original
 * sender and arguments. Start and Stop register and unregister the control with the manager and
 * have the root set up or tear down its own tree. InitTree and DeInitTree add and remove the
 * forwarding subscriptions and pass the same call on to child items.
 */
using LANRITRO.UI.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.UI.ProjectOverview;
using LANRITRO.Base.Interfaces;

namespace LANRITRO.UI.ProjectOverview
{
    /// <summary>
    /// Interaction logic for Tree.xaml
    /// </summary>
    public partial class Tree : UserControl, IEventPublisherCultureChanged, LANRITRO.Devices.IDeviceIdentifiedEventPublisher, LANRITRO.IO.Interfaces.IConnectionDeviceStatusChangedEventPublisher, LANRITRO.IO.Interfaces.IDeviceStatusChangedEventPublisher, IApplicationClosingEventPublisher, ICommandEventEventPublisher, LANRITRO.UI.Interfaces.IEventPublisherAccessLevelChanged, IFocusChangedEventPublisher, IFocusRequestedEventPublisher, IIsActiveChangedEventPublisher, IIsConnectedChangedEventPublisher, INewDeviceAddedEventPublisher, ISelectEventEventPublisher, IUiClosedEventPublisher, IUiOpenedEventPublisher, IUnSelectEventEventPublisher, IUpdateConfigurationEventPublisher, LANRITRO.UI.Interfaces.IUpdateEventEventPublisher
    {
        /// <summary>
        /// Owner type for the RootElementProperty registration; static field initializers run in
        /// textual order, so this is assigned before RootElementProperty's initializer reads it.
        /// </summary>
        private static readonly Type thisType = typeof(Tree);

        /// <summary>
        /// Filled from UiManager.GetInstance in the constructor. Start adds this control to
        /// whatever manager the field holds and Stop removes it from whatever it holds then, so
        /// reassigning the property between the two calls makes Stop act on the new manager.
        /// </summary>
        private UiManager uiManager;
        public UiManager UiManager
        {
            get { return uiManager; }
            set { uiManager = value; }
        }

        /// <summary>
        /// The change callback does nothing, so assigning RootElement after construction neither
        /// rewires the forwarding subscriptions nor replaces the item shown in treeView. Both are
        /// set up only in the constructor, from the value passed in.
        /// </summary>
        public static readonly DependencyProperty RootElementProperty =
            DependencyProperty.Register("RootElement", typeof(TreeViewItemBase), thisType,
                new PropertyMetadata(new PropertyChangedCallback(OnRootElementChanged)));
        public TreeViewItemBase RootElement
        {
            get { return (TreeViewItemBase)GetValue(RootElementProperty); }
            // Reads and writes go through the dependency property system; when nothing has been
            // set, the getter returns null.
            set { SetValue(RootElementProperty, value); }
        }

        private static void OnRootElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        public string Id { get; set; }

        /// <summary>
        /// The root's state, whose change events the tree hands on.
        /// </summary>
        public bool HasFocus => RootElement.HasFocus;
        /// <summary>
        /// Like HasFocus, reads through to RootElement on every access and throws
        /// NullReferenceException when RootElement is null.
        /// </summary>
        public bool IsActive => RootElement.IsActive;
        public bool IsConnected => RootElement.IsConnected;

        /// <summary>
        /// The root must not be null, because InitTree enumerates RootElement.Children.
        /// </summary>
        public Tree(TreeViewItemBase rootelement)
        {
            // The control itself does not take keyboard focus, leaving focus to the tree items
            // inside it.
            Focusable = false;
            uiManager = UiManager.GetInstance();
            RootElement = rootelement;
            // Safe before InitializeComponent because InitTree touches only the root and its
            // children, never the XAML-created controls.
            InitTree();
            InitializeComponent();
            // treeView is created by InitializeComponent, so adding the root has to come after it.
            treeView.Items.Add(RootElement);
        }

        /// <summary>
        /// The tree joins the UI manager: the root and its items hear the manager's events, and the
        /// manager hears the tree's (a leaf's focus request opens its screen).
        /// </summary>
        public void Start()
        {
            RootElement.InitTree();
            // The manager is registered only after the root has run its own InitTree.
            uiManager.AddEventPublishers(this);
        }

        public void Stop()
        {
            // Undoes Start in reverse order: unregister from the manager first, then let the root
            // tear down its tree.
            uiManager.RemoveEventPublishers(this);
            RootElement.DeInitTree();
        }


        /// <summary>
        /// Each event is raised only by its matching EventHandler_ method below, and only after
        /// InitTree has subscribed that method to a root that publishes the event.
        /// </summary>
        public event EventHandler AccessLevelChanged;
        public event EventHandler ApplicationClosing;
        public event EventHandler CommandEvent;
        public event EventHandler ConnectionDeviceStatusChanged;
        public event EventHandler CultureChanged;
        public event EventHandler DeviceIdentified;
        public event EventHandler DeviceStatusChanged;
        public event EventHandler FocusChanged;
        public event EventHandler FocusRequested;
        public event EventHandler IsActiveChanged;
        public event EventHandler IsConnectedChanged;
        public event EventHandler NewDeviceAdded;
        public event EventHandler SelectEvent;
        public event EventHandler UiClosed;
        public event EventHandler UiOpened;
        public event EventHandler UnSelectEvent;
        public event EventHandler UpdateConfiguration;
        public event EventHandler UpdateEvent;

        /// <summary>
        /// Each forwarding handler passes the original sender and arguments on unchanged, so
        /// listeners on the Tree see the item that raised the event, not the Tree. When nothing is
        /// subscribed, the null-conditional call does nothing.
        /// </summary>
        private void EventHandler_AccessLevelChanged(object sender, EventArgs e)
        {
            AccessLevelChanged?.Invoke(sender, e);
        }
        private void EventHandler_ApplicationClosing(object sender, EventArgs e)
        {
            ApplicationClosing?.Invoke(sender, e);
        }
        private void EventHandler_CommandEvent(object sender, EventArgs e)
        {
            CommandEvent?.Invoke(sender, e);
        }
        private void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
            ConnectionDeviceStatusChanged?.Invoke(sender, e);
        }
        private void EventHandler_CultureChanged(object sender, EventArgs e)
        {
            CultureChanged?.Invoke(sender, e);
        }
        private void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
            DeviceIdentified?.Invoke(sender, e);
        }
        private void EventHandler_DeviceStatusChanged(object sender, EventArgs e)
        {
            DeviceStatusChanged?.Invoke(sender, e);
        }
        private void EventHandler_FocusChanged(object sender, EventArgs e)
        {
            FocusChanged?.Invoke(sender, e);
        }
        private void EventHandler_FocusRequested(object sender, EventArgs e)
        {
            FocusRequested?.Invoke(sender, e);
        }
        private void EventHandler_IsActiveChanged(object sender, EventArgs e)
        {
            IsActiveChanged?.Invoke(sender, e);
        }
        private void EventHandler_IsConnectedChanged(object sender, EventArgs e)
        {
            IsConnectedChanged?.Invoke(sender, e);
        }
        private void EventHandler_NewDeviceAdded(object sender, EventArgs e)
        {
            NewDeviceAdded?.Invoke(sender, e);
        }
        private void EventHandler_SelectEvent(object sender, EventArgs e)
        {
            SelectEvent?.Invoke(sender, e);
        }
        private void EventHandler_UiClosed(object sender, EventArgs e)
        {
            UiClosed?.Invoke(sender, e);
        }
        private void EventHandler_UiOpened(object sender, EventArgs e)
        {
            UiOpened?.Invoke(sender, e);
        }
        private void EventHandler_UnSelectEvent(object sender, EventArgs e)
        {
            UnSelectEvent?.Invoke(sender, e);
        }
        private void EventHandler_UpdateConfiguration(object sender, EventArgs e)
        {
            UpdateConfiguration?.Invoke(sender, e);
        }
        private void EventHandler_UpdateEvent(object sender, EventArgs e)
        {
            UpdateEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Each check is a runtime type test, so the Tree subscribes only to events whose publisher
        /// interface the root actually implements. An event the root does not publish is never
        /// raised by the Tree.
        /// </summary>
        public void InitTree()
        {
            if (RootElement is LANRITRO.UI.Interfaces.IEventPublisherAccessLevelChanged)
            {
                (RootElement as LANRITRO.UI.Interfaces.IEventPublisherAccessLevelChanged).AccessLevelChanged += new EventHandler(EventHandler_AccessLevelChanged);
            }
            if (RootElement is IApplicationClosingEventPublisher)
            {
                (RootElement as IApplicationClosingEventPublisher).ApplicationClosing += new EventHandler(EventHandler_ApplicationClosing);
            }
            if (RootElement is ICommandEventEventPublisher)
            {
                (RootElement as ICommandEventEventPublisher).CommandEvent += new EventHandler(EventHandler_CommandEvent);
            }
            // The IO and Devices interfaces are written with full names because their namespaces
            // are not imported by the using directives above.
            if (RootElement is LANRITRO.IO.Interfaces.IConnectionDeviceStatusChangedEventPublisher)
            {
                (RootElement as LANRITRO.IO.Interfaces.IConnectionDeviceStatusChangedEventPublisher).ConnectionDeviceStatusChanged += new EventHandler(EventHandler_ConnectionDeviceStatusChanged);
            }
            if (RootElement is IEventPublisherCultureChanged)
            {
                (RootElement as IEventPublisherCultureChanged).CultureChanged += new EventHandler(EventHandler_CultureChanged);
            }
            if (RootElement is LANRITRO.Devices.IDeviceIdentifiedEventPublisher)
            {
                (RootElement as LANRITRO.Devices.IDeviceIdentifiedEventPublisher).DeviceIdentified += new EventHandler(EventHandler_DeviceIdentified);
            }
            if (RootElement is LANRITRO.IO.Interfaces.IDeviceStatusChangedEventPublisher)
            {
                (RootElement as LANRITRO.IO.Interfaces.IDeviceStatusChangedEventPublisher).DeviceStatusChanged += new EventHandler(EventHandler_DeviceStatusChanged);
            }
            if (RootElement is IFocusChangedEventPublisher)
            {
                (RootElement as IFocusChangedEventPublisher).FocusChanged += new EventHandler(EventHandler_FocusChanged);
            }
            if (RootElement is IFocusRequestedEventPublisher)
            {
                (RootElement as IFocusRequestedEventPublisher).FocusRequested += new EventHandler(EventHandler_FocusRequested);
            }
            if (RootElement is IIsActiveChangedEventPublisher)
            {
                (RootElement as IIsActiveChangedEventPublisher).IsActiveChanged += new EventHandler(EventHandler_IsActiveChanged);
            }
            if (RootElement is IIsConnectedChangedEventPublisher)
            {
                (RootElement as IIsConnectedChangedEventPublisher).IsConnectedChanged += new EventHandler(EventHandler_IsConnectedChanged);
            }
            if (RootElement is INewDeviceAddedEventPublisher)
            {
                (RootElement as INewDeviceAddedEventPublisher).NewDeviceAdded += new EventHandler(EventHandler_NewDeviceAdded);
            }
            if (RootElement is ISelectEventEventPublisher)
            {
                (RootElement as ISelectEventEventPublisher).SelectEvent += new EventHandler(EventHandler_SelectEvent);
            }
            if (RootElement is IUiClosedEventPublisher)
            {
                (RootElement as IUiClosedEventPublisher).UiClosed += new EventHandler(EventHandler_UiClosed);
            }
            if (RootElement is IUiOpenedEventPublisher)
            {
                (RootElement as IUiOpenedEventPublisher).UiOpened += new EventHandler(EventHandler_UiOpened);
            }
            if (RootElement is IUnSelectEventEventPublisher)
            {
                (RootElement as IUnSelectEventEventPublisher).UnSelectEvent += new EventHandler(EventHandler_UnSelectEvent);
            }
            if (RootElement is IUpdateConfigurationEventPublisher)
            {
                (RootElement as IUpdateConfigurationEventPublisher).UpdateConfiguration += new EventHandler(EventHandler_UpdateConfiguration);
            }
            if (RootElement is LANRITRO.UI.Interfaces.IUpdateEventEventPublisher)
            {
                (RootElement as LANRITRO.UI.Interfaces.IUpdateEventEventPublisher).UpdateEvent += new EventHandler(EventHandler_UpdateEvent);
            }

            // Only direct children are visited. Each child that implements ITreeViewItem gets its
            // own InitTree call, and other children are skipped.
            foreach (var element in RootElement.Children)
            {
                if (element is ITreeViewItem)
                {
                    (element as ITreeViewItem).InitTree();
                }
            }
        }
        /// <summary>
        /// Removing with a newly built delegate works because delegates compare equal when they
        /// share target and method, so each -= removes the handler InitTree added. Removing one
        /// that was never added changes nothing. If InitTree ran twice, one DeInitTree removes only
        /// one of the two copies.
        /// </summary>
        public void DeInitTree()
        {
            if (RootElement is LANRITRO.UI.Interfaces.IEventPublisherAccessLevelChanged)
            {
                (RootElement as LANRITRO.UI.Interfaces.IEventPublisherAccessLevelChanged).AccessLevelChanged -= new EventHandler(EventHandler_AccessLevelChanged);
            }
            if (RootElement is IApplicationClosingEventPublisher)
            {
                (RootElement as IApplicationClosingEventPublisher).ApplicationClosing -= new EventHandler(EventHandler_ApplicationClosing);
            }
            if (RootElement is ICommandEventEventPublisher)
            {
                (RootElement as ICommandEventEventPublisher).CommandEvent -= new EventHandler(EventHandler_CommandEvent);
            }
            if (RootElement is LANRITRO.IO.Interfaces.IConnectionDeviceStatusChangedEventPublisher)
            {
                (RootElement as LANRITRO.IO.Interfaces.IConnectionDeviceStatusChangedEventPublisher).ConnectionDeviceStatusChanged -= new EventHandler(EventHandler_ConnectionDeviceStatusChanged);
            }
            if (RootElement is IEventPublisherCultureChanged)
            {
                (RootElement as IEventPublisherCultureChanged).CultureChanged -= new EventHandler(EventHandler_CultureChanged);
            }
            if (RootElement is LANRITRO.Devices.IDeviceIdentifiedEventPublisher)
            {
                (RootElement as LANRITRO.Devices.IDeviceIdentifiedEventPublisher).DeviceIdentified -= new EventHandler(EventHandler_DeviceIdentified);
            }
            if (RootElement is LANRITRO.IO.Interfaces.IDeviceStatusChangedEventPublisher)
            {
                (RootElement as LANRITRO.IO.Interfaces.IDeviceStatusChangedEventPublisher).DeviceStatusChanged -= new EventHandler(EventHandler_DeviceStatusChanged);
            }
            if (RootElement is IFocusChangedEventPublisher)
            {
                (RootElement as IFocusChangedEventPublisher).FocusChanged -= new EventHandler(EventHandler_FocusChanged);
            }
            if (RootElement is IFocusRequestedEventPublisher)
            {
                (RootElement as IFocusRequestedEventPublisher).FocusRequested -= new EventHandler(EventHandler_FocusRequested);
            }
            if (RootElement is IIsActiveChangedEventPublisher)
            {
                (RootElement as IIsActiveChangedEventPublisher).IsActiveChanged -= new EventHandler(EventHandler_IsActiveChanged);
            }
            if (RootElement is IIsConnectedChangedEventPublisher)
            {
                (RootElement as IIsConnectedChangedEventPublisher).IsConnectedChanged -= new EventHandler(EventHandler_IsConnectedChanged);
            }
            if (RootElement is INewDeviceAddedEventPublisher)
            {
                (RootElement as INewDeviceAddedEventPublisher).NewDeviceAdded -= new EventHandler(EventHandler_NewDeviceAdded);
            }
            if (RootElement is ISelectEventEventPublisher)
            {
                (RootElement as ISelectEventEventPublisher).SelectEvent -= new EventHandler(EventHandler_SelectEvent);
            }
            if (RootElement is IUiClosedEventPublisher)
            {
                (RootElement as IUiClosedEventPublisher).UiClosed -= new EventHandler(EventHandler_UiClosed);
            }
            if (RootElement is IUiOpenedEventPublisher)
            {
                (RootElement as IUiOpenedEventPublisher).UiOpened -= new EventHandler(EventHandler_UiOpened);
            }
            if (RootElement is IUnSelectEventEventPublisher)
            {
                (RootElement as IUnSelectEventEventPublisher).UnSelectEvent -= new EventHandler(EventHandler_UnSelectEvent);
            }
            if (RootElement is IUpdateConfigurationEventPublisher)
            {
                (RootElement as IUpdateConfigurationEventPublisher).UpdateConfiguration -= new EventHandler(EventHandler_UpdateConfiguration);
            }
            if (RootElement is LANRITRO.UI.Interfaces.IUpdateEventEventPublisher)
            {
                (RootElement as LANRITRO.UI.Interfaces.IUpdateEventEventPublisher).UpdateEvent -= new EventHandler(EventHandler_UpdateEvent);
            }

            // Children are visited after the root's subscriptions are removed, in the same order
            // InitTree uses.
            foreach (var element in RootElement.Children)
            {
                if (element is ITreeViewItem)
                {
                    (element as ITreeViewItem).DeInitTree();
                }
            }
        }
    }
}
