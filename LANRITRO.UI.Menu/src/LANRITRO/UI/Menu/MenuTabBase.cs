/*
 * Defines a WPF ToolBar base for menu tabs. It subscribes to publishers for focus, connection,
 * activity, device identification, updates and connection status. Their bool payloads are copied
 * into HasFocus or dependency properties, whose change callbacks pass them on to virtual Process*
 * hooks for derived tabs. Update events refresh the tab's CanExecute* flags from its own screen
 * and rebuild Header through GetHeader on the dispatcher. Requests to open or close screens and to
 * run commands leave the tab as events, raised through helpers, often on a task with a null
 * sender. Static helpers build icon buttons, append them as separator-ended groups and fill combo
 * boxes with device choices; Init must run before DictCommandAction is usable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.Base;
using LANRITRO.Base.Interfaces;
using LANRITRO.IO;
using LANRITRO.IO.Interfaces;
using LANRITRO.Devices;
using MahApps.Metro.IconPacks;
using log4net;

namespace LANRITRO.UI.Menu
{
    public partial class MenuTabBase : ToolBar,
        Interfaces.INewDeviceRequestedEventPublisher,
        Interfaces.IUiCloseRequestedEventPublisher,
        Interfaces.IUiOpenRequestedEventPublisher,
        Interfaces.IUpdateConfigurationEventPublisher,
        Interfaces.ICommandEventEventPublisher,
        IIdentifiable,
        IInitializeable
    {
        /// <summary>
        /// Owner type for every DependencyProperty registered below, so derived tabs share the same
        /// properties.
        /// </summary>
        private static readonly Type thisType = typeof(MenuTabBase);

        /// <summary>
        /// Get-only, so it is fixed by the constructor as the runtime type name, an underscore and
        /// Management.PublisherId.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// The Id of the screen the tab's commands are for (Key.Target); null: every screen.
        /// </summary>
        public string IdUserInterface { get; set; }

        /// <summary>
        /// A plain CLR property rather than a dependency property: every write calls
        /// ProcessHasFocusChanged, even when the value is unchanged.
        /// </summary>
        public bool HasFocus
        {
            get => hasFocus;
            set
            {
                hasFocus = value;
                ProcessHasFocusChanged(value);
            }
        }

        private bool hasFocus;

        private void SetOverflowVisibility()
        {
        }

        /// <summary>
        /// Hook for derived tabs, called on each HasFocus write, so it can see the same value
        /// several times in a row.
        /// </summary>
        protected virtual void ProcessHasFocusChanged(bool hasFocus)
        { }

        public bool IsConnected
        {
            get => (bool)GetValue(IsConnectedProperty);
            set => SetValue(IsConnectedProperty, value);
        }
        /// <summary>
        /// The default value is false. WPF calls OnIsConnectedChanged only when the stored value
        /// actually changes, unlike the HasFocus setter.
        /// </summary>
        public static readonly DependencyProperty IsConnectedProperty =
            DependencyProperty.Register("IsConnected", typeof(bool), thisType, new PropertyMetadata(OnIsConnectedChanged));

        /// <summary>
        /// Static change callback that forwards the new value to the instance hook of the tab whose
        /// property changed.
        /// </summary>
        private static void OnIsConnectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(!(d is MenuTabBase mt))
            { return; }

            // The property is typed bool, so the nullable parameter always receives true or false
            // here.
            mt.ProcessIsConnectedChanged((bool?)e.NewValue);
        }

        /// <summary>
        /// Hook for derived tabs, reached only through OnIsConnectedChanged when IsConnected
        /// changes.
        /// </summary>
        protected virtual void ProcessIsConnectedChanged(bool? isconnected)
        { }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// Same pattern as IsConnected: default false, and the callback runs only on a real change.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
           DependencyProperty.Register("IsActive", typeof(bool), thisType, new PropertyMetadata(OnIsActiveChanged));

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuTabBase mt))
            { return; }

            mt.ProcessIsActiveChanged((bool?)e.NewValue);
        }

        /// <summary>
        /// Hook for derived tabs, reached only through OnIsActiveChanged.
        /// </summary>
        protected virtual void ProcessIsActiveChanged(bool? isactive)
        { }

        public bool CanExecuteConnect
        {
            get => (bool)GetValue(CanExecuteConnectProperty);
            set => SetValue(CanExecuteConnectProperty, value);
        }

        /// <summary>
        /// The CanExecute* properties are written by EventHandler_UpdateEvent with the values of
        /// the screen matching IdUserInterface. Each one has the same callback pattern and a
        /// default of false.
        /// </summary>
        public static readonly DependencyProperty CanExecuteConnectProperty =
           DependencyProperty.Register("CanExecuteConnect", typeof(bool), thisType, new PropertyMetadata(OnCanExecuteConnectChanged));

        private static void OnCanExecuteConnectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuTabBase mt))
            { return; }

            // Unboxes straight to bool; the value is always a bool because of the registered
            // property type.
            mt.ProcessCanExecuteConnectChanged((bool)e.NewValue);
        }

        public bool CanExecuteDisconnect
        {
            get => (bool)GetValue(CanExecuteDisconnectProperty);
            set => SetValue(CanExecuteDisconnectProperty, value);
        }

        public static readonly DependencyProperty CanExecuteDisconnectProperty =
           DependencyProperty.Register("CanExecuteDisconnect", typeof(bool), thisType, new PropertyMetadata(OnCanExecuteDisconnectChanged));

        private static void OnCanExecuteDisconnectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuTabBase mt))
            { return; }

            mt.ProcessCanExecuteDisconnectChanged((bool)e.NewValue);
        }

        public bool CanExecuteExport
        {
            get => (bool)GetValue(CanExecuteExportProperty);
            set => SetValue(CanExecuteExportProperty, value);
        }

        public static readonly DependencyProperty CanExecuteExportProperty =
           DependencyProperty.Register("CanExecuteExport", typeof(bool), thisType, new PropertyMetadata(OnCanExecuteExportChanged));


        private static void OnCanExecuteExportChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuTabBase mt))
            { return; }

            mt.ProcessCanExecuteExportChanged((bool)e.NewValue);
        }

        public bool CanExecuteReset
        {
            get => (bool)GetValue(CanExecuteResetProperty);
            set => SetValue(CanExecuteResetProperty, value);
        }

        public static readonly DependencyProperty CanExecuteResetProperty =
           DependencyProperty.Register("CanExecuteReset", typeof(bool), thisType, new PropertyMetadata(OnCanExecuteResetChanged));

        private static void OnCanExecuteResetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuTabBase mt))
            { return; }

            mt.ProcessCanExecuteResetChanged((bool)e.NewValue);
        }

        public bool CanExecuteStart
        {
            get => (bool)GetValue(CanExecuteStartProperty);
            set => SetValue(CanExecuteStartProperty, value);
        }

        public static readonly DependencyProperty CanExecuteStartProperty =
           DependencyProperty.Register("CanExecuteStart", typeof(bool), thisType, new PropertyMetadata(OnCanExecuteStartChanged));

        private static void OnCanExecuteStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuTabBase mt))
            { return; }

            mt.ProcessCanExecuteStartChanged((bool)e.NewValue);
        }

        public bool CanExecuteStop
        {
            get => (bool)GetValue(CanExecuteStopProperty);
            set => SetValue(CanExecuteStopProperty, value);
        }

        public static readonly DependencyProperty CanExecuteStopProperty =
          DependencyProperty.Register("CanExecuteStop", typeof(bool), thisType, new PropertyMetadata(OnCanExecuteStopChanged));

        private static void OnCanExecuteStopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuTabBase mt))
            { return; }

            mt.ProcessCanExecuteStopChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Header takes whatever GetHeader returns, null included. In a tab without an override,
        /// this replaces the placeholder set in the constructor with null.
        /// </summary>
        protected void PropertyChanged()
        {
            var s = GetHeader();

            Header = s;
        }

        /// <summary>
        /// Override to supply the tab's header. It is called from the base constructor before the
        /// derived constructor body runs, so it must not rely on fields that the derived
        /// constructor sets. It is called again after each update event.
        /// </summary>
        protected virtual string GetHeader()
        { return null; }

        /// <summary>
        /// Logger named after the runtime type, so messages from derived tabs carry the derived
        /// class name.
        /// </summary>
        protected log4net.ILog Log;

        private readonly string typeName;

        private string fullTypeName;

        /// <summary>
        /// Sets up names, Id and logger before the header, because PropertyChanged and any
        /// GetHeader override may use them.
        /// </summary>
        public MenuTabBase()
        {
            // GetType returns the runtime type, so for a derived tab this is the derived class's
            // short name, not MenuTabBase.
            typeName = GetType().Name;
            fullTypeName = GetType().FullName;
            Log = LogManager.GetLogger(GetType());

            // Example: a tab class named ToolTab with a PublisherId of 7 gets the Id "ToolTab_7".
            Id = typeName + "_" + LANRITRO.Base.Management.PublisherId;
            // Header is an object, so a non-string header also counts as empty here and is
            // replaced by the placeholder "<Id>".
            Header = string.IsNullOrEmpty(Header as string) ? $"<{Id}>" : Header;
            PropertyChanged();

            Loaded += EventHandler_Loaded;
        }

        private void EventHandler_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ProcessCanExecuteConnectChanged(bool value)
        { }

        private void ProcessCanExecuteDisconnectChanged(bool value)
        { }

        private void ProcessCanExecuteExportChanged(bool value)
        { }

        private void ProcessCanExecuteResetChanged(bool value)
        { }

        private void ProcessCanExecuteStartChanged(bool value)
        { }

        private void ProcessCanExecuteStopChanged(bool value)
        { }

        /// <summary>
        /// Default returns null; derived tabs override it to supply their parameters.
        /// </summary>
        protected virtual Dictionary<string, object> GetParameter()
        { return null; }

        /// <summary>
        /// Every SetEventPublisher overload follows the same rule: a null publisher is logged with
        /// type and method name and ignored. Calling it twice with one publisher subscribes the
        /// handler twice, so each event then arrives twice.
        /// </summary>
        public void SetEventPublisher(Interfaces.IFocusChangedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.FocusChanged += EventHandler_FocusChanged;
        }

        /// <summary>
        /// Unsubscribes the handler that SetEventPublisher added; pair each Set with a Remove on
        /// the same publisher so that it stops holding a reference to this tab.
        /// </summary>
        public void RemoveEventPublisher(Interfaces.IFocusChangedEventPublisher publisher)
        {          
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.FocusChanged -= EventHandler_FocusChanged;
        }

        /// <summary>
        /// Only an AdtEventArgs&lt;bool&gt; payload with a non-null sender is used; any other
        /// argument type is ignored silently.
        /// </summary>
        protected virtual void EventHandler_FocusChanged(object sender, EventArgs e)
        {
            if((sender is null) || !(e is AdtEventArgs<bool> ev))
            { return; }

            HasFocus = ev.Data;


            // Example output: "ToolTab_7 (sender: ScreenManager, HasFocus: True)".
            Log.Debug(
                $"{Id} " +
                $"(sender: {sender.GetType().Name}, " +
                $"HasFocus: {HasFocus})");
        }

        public void SetEventPublisher(Interfaces.IIsConnectedChangedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.IsConnectedChanged += EventHandler_IsConnectedChanged;
        }

        public void RemoveEventPublisher(Interfaces.IIsConnectedChangedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.IsConnectedChanged -= EventHandler_IsConnectedChanged;
        }

        /// <summary>
        /// Writes the dependency property directly, with no Dispatcher. WPF allows SetValue only on
        /// the control's own thread, so the publisher must raise IsConnectedChanged on the UI
        /// thread.
        /// </summary>
        private void EventHandler_IsConnectedChanged(object sender, EventArgs e)
        {
            if ((sender is null) || !(e is AdtEventArgs<bool> ev))
            { return; }

            IsConnected = ev.Data;
        }

        public void SetEventPublisher(Interfaces.IIsActiveChangedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.IsActiveChanged += EventHandler_IsActiveChanged;
        }

        public void RemoveEventPublisher(Interfaces.IIsActiveChangedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.IsActiveChanged -= EventHandler_IsActiveChanged;
        }

        /// <summary>
        /// Same as the IsConnected handler: the dependency property is written directly, so the
        /// event must arrive on the UI thread.
        /// </summary>
        private void EventHandler_IsActiveChanged(object sender, EventArgs e)
        {
            if ((sender is null) || !(e is AdtEventArgs<bool> ev))
            { return; }

            IsActive = ev.Data;
        }


        public void SetEventPublisher(IDeviceIdentifiedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.DeviceIdentified += EventHandler_DeviceIdentified;
        }

        public void RemoveEventPublisher(IDeviceIdentifiedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.DeviceIdentified -= EventHandler_DeviceIdentified;
        }

        /// <summary>
        /// Runs ProcessDeviceIdentified through TaskHelper.RunAsync, as with ProcessUpdateEvent, so
        /// an override should reach controls through the Dispatcher.
        /// </summary>
        protected virtual void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
            TaskHelper.RunAsync(() => ProcessDeviceIdentified(sender, e));
        }

        /// <summary>
        /// Hook for derived tabs; the base does nothing with identified devices.
        /// </summary>
        protected virtual void ProcessDeviceIdentified(object sender, EventArgs e)
        { }

        public void SetEventPublisher(Interfaces.IUpdateEventEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.UpdateEvent += EventHandler_UpdateEvent;
        }

        public void RemoveEventPublisher(Interfaces.IUpdateEventEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.UpdateEvent -= EventHandler_UpdateEvent;
        }

        /// <summary>
        /// The CanExecute flags are copied only when the sender is the screen with this tab's
        /// IdUserInterface. The header refresh below happens for every update event, whatever its
        /// sender.
        /// </summary>
        protected void EventHandler_UpdateEvent(object sender, EventArgs e)
        {
            // The tab's buttons follow what its screen (IdUserInterface) can execute.
            if (sender is BaseUserInterface screen && screen.Id == IdUserInterface)
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    // The lambda captures the screen and reads its flags when the dispatcher runs
                    // it, so the values reflect the screen's state at that moment, not at the time
                    // the event was raised.
                    CanExecuteConnect = screen.CanExecuteConnect;
                    CanExecuteDisconnect = screen.CanExecuteDisconnect;
                    CanExecuteExport = screen.CanExecuteExport;
                    CanExecuteReset = screen.CanExecuteReset;
                    CanExecuteStart = screen.CanExecuteStart;
                    CanExecuteStop = screen.CanExecuteStop;
                }));

            // ProcessUpdateEvent runs on a background task and sets Header through
            // PropertyChanged; that write touches a WPF property, so it is posted to the dispatcher thread.
            TaskHelper.RunAsync(() => ProcessUpdateEvent(sender, e));
        }

        /// <summary>
        /// Ignores its arguments; it only posts PropertyChanged, so Header is rebuilt on the
        /// control's thread.
        /// </summary>
        protected void ProcessUpdateEvent(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(PropertyChanged));
        }

        public void SetEventPublisher(IConnectionDeviceStatusChangedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.ConnectionDeviceStatusChanged += EventHandler_ConnectionDeviceStatusChanged;
        }

        public void RemoveEventPublisher(IConnectionDeviceStatusChangedEventPublisher publisher)
        {
            if (publisher == null)
            {
                Log.Error(LANRITRO.Base.Management.Error(GetType().Name + "." +
                    LANRITRO.Base.Management.MethodBase.Name));

                return;
            }

            publisher.ConnectionDeviceStatusChanged -= EventHandler_ConnectionDeviceStatusChanged;
        }

        private void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
            // Overrides receive the original EventArgs.
            if (sender is null)
            { return; }

            // Called synchronously on the publisher's thread, with no task or Dispatcher, and the
            // args are not type-checked as they are in the bool handlers.
            ProcessConnectionDeviceStatusChanged(sender, e);
        }

        /// <summary>
        /// Hook for derived tabs; any thread switch needed for control access is up to the
        /// override.
        /// </summary>
        protected virtual void ProcessConnectionDeviceStatusChanged(object sender, EventArgs e)
        { }

        #region UI EVENTS  
        /// <summary>
        /// Raised only by OnCommandEvent, always with a null sender and an
        /// AdtEventArgs&lt;CommandArgs&gt;.
        /// </summary>
        public event EventHandler CommandEvent;

        public event EventHandler NewDeviceRequested;
        /// <summary>
        /// Passes the given sender and args on unchanged.
        /// </summary>
        protected void OnNewDeviceRequested(object sender, EventArgs e)
        { EventHelper.Raise(NewDeviceRequested, sender, e); }

        public event EventHandler UiCloseRequested;
        protected void OnUiCloseRequested(object sender, EventArgs e)
        { EventHelper.Raise(UiCloseRequested, sender, e); }

        /// <summary>
        /// Raised only by RequestUi, with a null sender; listeners find the requesting tab under
        /// "MenuTabSender" in the parameters.
        /// </summary>
        public event EventHandler UiOpenRequested;


        public event EventHandler UpdateConfiguration;
        /// <summary>
        /// Passes the given sender and args on unchanged.
        /// </summary>
        protected void OnUpdateConfiguration(object sender, EventArgs e)
        { EventHelper.Raise(UpdateConfiguration, sender, e); }

        #endregion
        
        /// <summary>
        /// Builds the request parameters and raises UiOpenRequested inside TaskHelper.RunAsync, so
        /// the call returns before any listener runs.
        /// </summary>
        protected void RequestUi(string key, params KeyValuePair<string, object>[] kvps)
        {
            TaskHelper.RunAsync(() =>
            {
                // "MenuTabSender" goes in first, so a caller passing the same key replaces the tab
                // reference.
                var parameters = new Dictionary<string, object>
                {
                    { "MenuTabSender", this }
                };

                // Later pairs override earlier ones: passing ("Mode", 1) and then ("Mode", 2)
                // leaves "Mode" set to 2 instead of throwing on the duplicate key.
                foreach (var kvp in kvps)
                {
                    if (parameters.ContainsKey(kvp.Key))
                    { parameters[kvp.Key] = kvp.Value; }
                    else
                    { parameters.Add(kvp.Key, kvp.Value); }
                }

                // The key names the screen to open; the ViewTransitionRequest carries it together
                // with the merged parameters.
                UiOpenRequested?.Invoke(null, new AdtEventArgs<ViewTransitionRequest>(
                    new ViewTransitionRequest(key, parameters)));
            }
            );            
        }

        /// <summary>
        /// Raises CommandEvent asynchronously with the command, an optional value, this tab's
        /// short type name as origin and its screen (IdUserInterface) as target; the sender is null
        /// here as well.
        /// </summary>
        protected void OnCommandEvent(string command, object value = null)
        {
            // The origin is the short type name, not Id, so two tabs of the same class report the
            // same origin.
            TaskHelper.RunAsync(() =>
                CommandEvent?.Invoke(null, new AdtEventArgs<CommandArgs>(new CommandArgs(command, value, typeName, IdUserInterface)))
            );
        }

        /// <summary>
        /// Derived tabs that override Init must call the base, or DictCommandAction never gets set
        /// up. A tab for a screen (IdUserInterface) gets a Close button that asks the UI manager to
        /// close that screen.
        /// </summary>
        public virtual bool Init(object o)
        {
            // Creates the command dictionary before anything else, so derived code that runs after
            // base.Init can fill it.
            InitDictCommandAction();
            // IdUserInterface must be set before Init, or no Close button is added. The lambda
            // reads IdUserInterface at click time, so a later change redirects which screen the
            // button closes. Calling Init twice adds a second Close group.
            if (IdUserInterface != null)
            { AddGroupForCloseButton(this, null, (sender, e) => OnUiCloseRequested(this, new ObjectEventArgs(new Dictionary<string, object> { { Constants.ID, IdUserInterface } })), null, null); }
            return true;
        }

        /// <summary>
        /// Replaces any earlier dictionary; overrides can add actions keyed by command name, each
        /// taking a bool.
        /// </summary>
        protected virtual void InitDictCommandAction()
        { DictCommandAction = new Dictionary<string, Action<bool>>(); }

        /// <summary>
        /// Null until InitDictCommandAction runs through Init.
        /// </summary>
        protected Dictionary<string, Action<bool>> DictCommandAction;

        /// <summary>
        /// Fills the box with nine fixed CAN bit rates and selects the first. There is no Tag, so
        /// the chosen rate has to be read back from the Content text.
        /// </summary>
        protected void InitComboBoxPCanUsbDeviceBaudRate(ComboBox comboBox)
        {
            if(comboBox is null)
            { return; }

            List<object> items = new List<object>() { 5000, 10000, 20000, 50000, 100000, 125000, 250000, 500000, 1000000 };

            var kbps = "kbps";

            List<ComboBoxItem> list = new List<ComboBoxItem>();

            // Each Content is the number followed by the suffix, for example 125000 gives "125000
            // kbps".
            foreach (var item in items)
            { list.Add(new ComboBoxItem() { Content = $"{item} {kbps}" }); }

            // Clearing first lets the method be called again without duplicating entries.
            comboBox.Items.Clear();

            foreach (var item in list)
            { comboBox.Items.Add(item); }

            if (list.Count > 0)
            { comboBox.SelectedIndex = 0; }
        }

        /// <summary>
        /// With no adapters attached, the list is empty and the box is left cleared with no
        /// selection.
        /// </summary>
        protected void InitComboBoxPCanUsbDevice(ComboBox comboBox)
        {
            if (comboBox is null)
            { return; }

            // Each enumeration queries the adapters again (LANRITRO.IO's PCAN Helper), so the list shows
            // only what is attached at the time of the call.
            List<object> items = LANRITRO.IO.Can.Peak.PcanUsb.Helper.GetHardwareInfos().Cast<object>().ToList();

            List<ComboBoxItem> list = new List<ComboBoxItem>();

            foreach (var item in items)
            {
                // Cast<object> keeps every element, so this check skips any element that is not a
                // HardwareInfo, including null.
                if (!(item is LANRITRO.IO.Can.Peak.PcanUsb.HardwareInfo cdi))
                { continue; }

                // The Tag keeps the adapter's info so the selection can be mapped back to the
                // adapter.
                var temp = new ComboBoxItem() { Content = cdi.Name, Tag = cdi };

                list.Add(temp);
            }

            comboBox.Items.Clear();

            foreach (var item in list)
            { comboBox.Items.Add(item); }

            if (list.Count > 0)
            { comboBox.SelectedIndex = 0; }
        }

        /// <summary>
        /// Same adapter query as InitComboBoxPCanUsbDevice, but it shows each handle instead of the
        /// name; the Tag still holds the full HardwareInfo.
        /// </summary>
        protected void InitComboBoxDeviceIndex(ComboBox comboBox)
        {
            if (comboBox is null)
            { return; }

            List<object> items = LANRITRO.IO.Can.Peak.PcanUsb.Helper.GetHardwareInfos().Cast<object>().ToList();

            List<ComboBoxItem> list = new List<ComboBoxItem>();

            foreach (var item in items)
            {
                if (!(item is LANRITRO.IO.Can.Peak.PcanUsb.HardwareInfo cdi))
                { continue; }

                // The index is the adapter's handle, shown in hexadecimal, for example 0x51 appears
                // as "51".
                var temp = new ComboBoxItem() { Content = string.Format("{0:X}", cdi.Handle), Tag = cdi };

                list.Add(temp);
            }

            comboBox.Items.Clear();

            foreach (var item in list)
            { comboBox.Items.Add(item); }

            if (list.Count > 0)
            { comboBox.SelectedIndex = 0; }
        }

        /// <summary>
        /// Nine rates, selecting 9600 first. The doubled entries are 19200, 38400, 76800 and
        /// 153600, followed by 200000, 256000, 500000 and 1000000.
        /// </summary>
        protected void InitComboBoxSerialDeviceBaudRate(ComboBox comboBox)
        {
            if (comboBox is null)
            { return; }

            List<uint> items = new List<uint>() { 9600, 9600 * 2, 9600 * 2 * 2, 9600 * 2 * 2 * 2, 9600 * 2 * 2 * 2 * 2, 200_000, 256_000, 500_000, 1000_000 };

            List<ComboBoxItem> list = new List<ComboBoxItem>();

            // Content is the bare number with no Tag, so the rate is read back by parsing the
            // text.
            foreach (var item in items)
            { list.Add(new ComboBoxItem() { Content = item.ToString() }); }

            comboBox.Items.Clear();

            foreach (var item in list)
            { comboBox.Items.Add(item); }

            if (list.Count > 0)
            { comboBox.SelectedIndex = 0; }
        }

        /// <summary>
        /// Each Tag holds the ConnectionTypeSpec value and each Content its label; Automatic is
        /// selected by default.
        /// </summary>
        protected void InitComboBoxConnectionType(ComboBox comboBox)
        {
            if (comboBox is null)
            { return; }

            List<KeyValuePair<Can.ConnectionTypeSpec, string>> items = new List<KeyValuePair<Can.ConnectionTypeSpec, string>>()
            {
                new KeyValuePair<Can.ConnectionTypeSpec, string>(Can.ConnectionTypeSpec.Automatic, "Automatic"),
                new KeyValuePair<Can.ConnectionTypeSpec, string>(Can.ConnectionTypeSpec.Serial, "Serial"),
                new KeyValuePair<Can.ConnectionTypeSpec, string>(Can.ConnectionTypeSpec.USB, "USB"),
            };

            List<ComboBoxItem> list = new List<ComboBoxItem>();

            foreach (var item in items)
            { list.Add(new ComboBoxItem() { Content = item.Value, Tag = item.Key }); }

            comboBox.Items.Clear();

            foreach (var item in list)
            { comboBox.Items.Add(item); }

            if (list.Count > 0)
            { comboBox.SelectedIndex = 0; }
        }

        /// <summary>
        /// Tries the icon packs in a fixed order: Modern, Octicons, Material, FontAwesome. A name
        /// found in several packs uses the first match. Enum.TryParse also accepts numeric strings
        /// and is case-sensitive here. An unknown name returns null, so callers must check the
        /// result.
        /// </summary>
        public static MenuItem GetButtonByString(string label, string mahAppsIconKind, RoutedEventHandler clickHandler,
            ulong? accesslevel, string visibilityBinding, string isEnabledBinding, string tooltip = null)
        {
            if (Enum.TryParse(mahAppsIconKind, out PackIconModernKind pim))
            { return GetButton(label, pim, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip); }

            if (Enum.TryParse(mahAppsIconKind, out PackIconOcticonsKind poom))
            { return GetButton(label, poom, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip); }
            
            if(Enum.TryParse(mahAppsIconKind, out PackIconMaterialKind pimatk))
            { return GetButton(label, pimatk, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip); }

            if (Enum.TryParse(mahAppsIconKind, out PackIconFontAwesomeKind picatk))
            { return GetButton(label, picatk, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip); }
            
            return null;
        }

        public static MenuItem GetButton(string label, PackIconModernKind icon, RoutedEventHandler clickHandler, 
            ulong? accesslevel, string visibilityBinding, string isEnabledBinding, string tooltip = null) 
        {
            // Each icon overload builds a 32 by 32 icon of its pack and passes it to the
            // FrameworkElement overload.
            var image = new PackIconModern()
            {
                Width = 32,
                Height = 32,
                Kind = icon
            };

            return GetButton(label, image, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip);
        }

        public static MenuItem GetButton(string label, PackIconOcticonsKind icon, RoutedEventHandler clickHandler,
            ulong? accesslevel, string visibilityBinding, string isEnabledBinding, string tooltip = null)
        {
            var image = new PackIconOcticons()
            {
                Width = 32,
                Height = 32,
                Kind = icon
            };

            return GetButton(label, image, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip);
        }

        public static MenuItem GetButton(string label, PackIconMaterialKind icon, RoutedEventHandler clickHandler,
           ulong? accesslevel, string visibilityBinding, string isEnabledBinding, string tooltip = null)
        {
            var image = new PackIconMaterial()
            {
                Width = 32,
                Height = 32,
                Kind = icon
            };

            return GetButton(label, image, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip);
        }

        public static MenuItem GetButton(string label, PackIconFontAwesomeKind icon, RoutedEventHandler clickHandler,
          ulong? accesslevel, string visibilityBinding, string isEnabledBinding, string tooltip = null)
        {
            var image = new PackIconFontAwesome()
            {
                Width = 32,
                Height = 32,
                Kind = icon
            };

            return GetButton(label, image, clickHandler, accesslevel, visibilityBinding, isEnabledBinding, tooltip);
        }

        public static MenuItem GetButton(string label, FrameworkElement image, RoutedEventHandler clickHandler,
            ulong? accesslevel, string visibilityBinding, string isEnabledBinding, string tooltip = null)
        {
            // The menu item of this package: an empty binding path leaves the button visible and
            // enabled, rather than bound to a missing property.
            return new MenuItem(label, image, clickHandler,
                string.IsNullOrEmpty(visibilityBinding) ? null : visibilityBinding,
                string.IsNullOrEmpty(isEnabledBinding) ? null : isEnabledBinding,
                string.IsNullOrEmpty(tooltip) ? null : tooltip);
        }

        /// <summary>
        /// The Close button has empty bindings, so it stays visible and enabled; AddGroup ends the
        /// group with a separator.
        /// </summary>
        protected static void AddGroupForCloseButton(ToolBar ribbontab, ulong? accesslevel, RoutedEventHandler clickHandler, 
            string defaultSmall, string defaultGrand)
        {            
            var buttonclose = GetButton(GlobalSyntax.Ui_Global_Close, PackIconModernKind.DevicesPower3, clickHandler,
                accesslevel, "", "", null);

            AddGroup(ribbontab, accesslevel, "", buttonclose);
        }

        /// <summary>
        /// Both buttons go into one group, followed by a single separator.
        /// </summary>
        protected static void AddGroupForConnectDisconnect(ToolBar ribbontab, ulong? accesslevel, RoutedEventHandler connectHandler, RoutedEventHandler deconnetHandler,
            string png_connectsmall = null, string png_connectlarge = null, string png_disconnectsmall = null, string png_disconnectlarge = null)
        {

            var buttonconnect = GetButton(GlobalSyntax.Ui_Global_Connect, PackIconModernKind.DevicesPower3, connectHandler,
                accesslevel, "", "", null);

            var buttondisconnect = GetButton(GlobalSyntax.Ui_Global_Disconnect, PackIconModernKind.DevicesPower3, deconnetHandler,
                accesslevel, "","", null);

            AddGroup(ribbontab, accesslevel, "", buttonconnect, buttondisconnect);
        }

        /// <summary>
        /// A group of one element (a panel, a button) or of the elements of an array.
        /// </summary>
        protected static void AddGroup(ToolBar toolbar, object content)
        {
            // An object[] argument supplies its elements as the group, while any other value
            // becomes a one-element group. A string[] also matches object[] through array
            // covariance, and its strings are then skipped by AddGroup.
            AddGroup(toolbar, null, "", content as object[] ?? new[] { content });
        }

        /// <summary>
        /// Collects the group's elements and adds them in order. A ToolbarControlsGroup adds a
        /// separator and then its items. A UIElement is added as it is. An object[] of label,
        /// PackIconModernKind and RoutedEventHandler becomes a button. Anything else is skipped.
        /// For example, (toolbar, null, "", a, b) adds a, b and one Separator.
        /// </summary>
        protected static void AddGroup(ToolBar toolbar, ulong? accesslevel, string visibilityBindingString, params object[] buttons)
        {
            if (toolbar is null)
            { return; }

            List<UIElement> items = new List<UIElement>();

            foreach (var b in buttons)
            {
                if (b is ToolbarControlsGroup tcg)
                {
                    var sep1 = new Separator();
                    items.Add(sep1);

                    foreach (var item in tcg.Items)
                    { items.Add(item); }

                    continue;
                }

                if(b is UIElement uiel)
                { items.Add(uiel); continue; }

                if(!(b is object[] array))
                { continue; }

                // Needs at least three elements of those exact types, or the index or casts throw.
                // The button gets the group's visibility binding and no enabled binding, so it is
                // always enabled.
                var button = GetButton(array[0].ToString(),
                    (PackIconModernKind)array[1],
                    (RoutedEventHandler)array[2], accesslevel, visibilityBindingString, null);

                items.Add(button);
            }

            // A trailing separator closes every group, so groups added one after another stay
            // visually apart.
            var sep = new Separator();
            items.Add(sep);

            // Items are added only after the whole group is built, so a null toolbar, checked
            // earlier, returns without adding anything.
            foreach(var item in items)
            { toolbar.Items.Add(item); }
        }
    }
}
