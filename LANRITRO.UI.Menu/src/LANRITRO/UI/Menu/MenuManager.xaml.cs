/*
 * Keeps the tab collection Menus and creates, orders and removes device tabs in answer to events
 * from a UiManager. InitDictUiType registers menu types under a key. When the manager reports a
 * new device, an opened screen or an access level change, CreateNewMenu resolves each key to a
 * device and creates, on the dispatcher, every registered type that device lacks. Add then inserts
 * each new tab sorted by device. The constructor sets Menus and UiManager before Init subscribes
 * to the manager; Unloaded unsubscribes through DeInit. Some incoming events are raised again as
 * the manager's own events, others are passed to subscribers through Subscribers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using log4net;
using LANRITRO.Devices;
using LANRITRO.IO.Interfaces;
using LANRITRO.UI.Interfaces;
using static Localize.Localize;

namespace LANRITRO.UI.Menu;

/// <summary>
/// Interaktionslogik für MenuManager.xaml
/// </summary>
public partial class MenuManager : IApplicationCloseRequestedEventPublisher, ICommandEventEventPublisher, IConnectionDeviceStatusChangedEventPublisher, IDeviceIdentifiedEventPublisher, IFocusChangedEventPublisher, IIsActiveChangedEventPublisher, IIsConnectedChangedEventPublisher, INewDeviceRequestedEventPublisher, IUiCloseRequestedEventPublisher, IUiOpenRequestedEventPublisher, IUpdateConfigurationEventPublisher, IUpdateEventEventPublisher
{
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType!);
    /// <summary>
    /// Static initializers run in textual order, so this must stay above the DependencyProperty
    /// fields that pass it as owner type; moved below them, they would register with a null owner.
    /// </summary>
    private static readonly Type thisType = MethodBase.GetCurrentMethod()?.DeclaringType!;

    /// <summary>
    /// Guards dictUiTypeMenuType in InitDictUiType and the queuing in Add and Remove. The delegates
    /// those two queue run later on the dispatcher, outside this lock.
    /// </summary>
    private readonly object lockerMenus = new();

    /// <summary>
    /// Registered without a default value, so Menus is null until the constructor assigns a
    /// collection.
    /// </summary>
    public static readonly DependencyProperty MenusProperty = DependencyProperty.Register(nameof(Menus), typeof(ObservableCollection<MenuTabBase>), thisType);
    private UiManager uiManager = null!;
    public static readonly DependencyProperty MenusSelectedIndexProperty = DependencyProperty.Register(nameof(MenusSelectedIndex), typeof(int), thisType, new(OnMenusSelectedIndexChanged));
    public static readonly DependencyProperty ApplicationMenuProperty = DependencyProperty.Register(nameof(ApplicationMenu), typeof(object), thisType, new(OnApplicationMenuChanged));

    /// <summary>
    /// Maps a key (a device process name or screen identifier) to the menu types created for it. A
    /// type registered twice under one key is listed twice.
    /// </summary>
    private Dictionary<string, List<Type>> dictUiTypeMenuType = [];

    public ObservableCollection<MenuTabBase> Menus
    {
        get => (ObservableCollection<MenuTabBase>)GetValue(MenusProperty);
        set => SetValue(MenusProperty, value);
    }

    /// <summary>
    /// Setting this does not move event subscriptions; Init and DeInit use whichever manager is set
    /// when they run.
    /// </summary>
    public UiManager UiManager
    {
        get => uiManager;
        set => uiManager = value;
    }

    /// <summary>
    /// The state of the menus, whose change events the manager hands on.
    /// </summary>
    public bool HasFocus => IsKeyboardFocusWithin;
    /// <summary>
    /// True when any tab is active; a null Menus gives false rather than throwing.
    /// </summary>
    public bool IsActive => Menus?.Any(m => m.IsActive) == true;
    public bool IsConnected => Menus?.Any(m => m.IsConnected) == true;

    public int MenusSelectedIndex
    {
        get => (int)GetValue(MenusSelectedIndexProperty);
        set => SetValue(MenusSelectedIndexProperty, value);
    }
    /// <summary>
    /// An out-of-range index, such as -1 when nothing is selected, does nothing. When the selected
    /// tab is a MenuControl holding a UiMessages field, a new UiField built from it, the tab's
    /// device process name and IsSimultaneously is handed to EventHandler_UiOpenRequested.
    /// </summary>
    private static void OnMenusSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MenuManager userControl && e.NewValue is int index)
        {
            if (userControl.Menus is null || index < 0 || userControl.Menus.Count <= index)
            { }
            else if (userControl.Menus[index] is not MenuControl menuControl)
            { }
            else if (menuControl.Fields.OfType<UiField>().FirstOrDefault(f => f.ProcessName == AssemblyChecksums.UiMessages) is not UiField uiField)
            { }
            else
            { userControl.EventHandler_UiOpenRequested(userControl, new UiField(uiField, menuControl.IODevice.ProcessName, menuControl.IsSimultaneously)); }
        }
    }

    public object ApplicationMenu
    {
        get => GetValue(ApplicationMenuProperty);
        set => SetValue(ApplicationMenuProperty, value);
    }
    /// <summary>
    /// Each new ToolBar value is appended to the tray and the previous one stays; values that are
    /// not ToolBars are ignored.
    /// </summary>
    private static void OnApplicationMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MenuManager userControl && e.NewValue is ToolBar toolBar)
        { userControl.ToolBarTray.ToolBars.Add(toolBar); }
    }

    /// <summary>
    /// Order matters: Init reads UiManager, so UiManager must be assigned first, and Menus must
    /// exist before any manager event can create tabs.
    /// </summary>
    public MenuManager() : base()
    {
        InitializeComponent();
        Subscribers = new Subscribers(this);
        Menus = new ObservableCollection<MenuTabBase>();
        UiManager = UiManager.Default;
        Init();
        Unloaded += (sender, e) => DeInit();
    }

    /// <summary>
    /// The subscribers of the manager's events: the tabs and the hosts that subscribed.
    /// </summary>
    private Subscribers Subscribers { get; }

    /// <summary>
    /// Eventhandler method for changes to the <code>Menus</code> collection.
    /// </summary>
    private void Menus_CollectionChanged(object? sender, EventArgs e)
    { }

    /// <summary>
    /// Types must be registered before the device or screen events arrive; CreateNewMenu skips keys
    /// that have no entry.
    /// </summary>
    public void InitDictUiType(string key, Type menuType)
    {
        lock (lockerMenus)
        {
            if (dictUiTypeMenuType.TryGetValue(key, out var types))
            { types.Add(menuType); }
            else
            { dictUiTypeMenuType.Add(key, [menuType]); }
        }
    }

    /// <summary>
    /// The HMI identifier or any non-numeric string falls back to the current MenusSelectedIndex,
    /// while a numeric string such as "2" selects Menus[2]. The chosen tab is then handled as in
    /// OnMenusSelectedIndexChanged. Any exception is shown in an error box and logged as a warning.
    /// </summary>
    private void SetMenuIndex(string iduserinterface)
    {
        try
        {
            int assembly;

            if (iduserinterface == AssemblyChecksums.HMI)
            { assembly = MenusSelectedIndex; }
            else if (!int.TryParse(iduserinterface, out assembly))
            { assembly = MenusSelectedIndex; }

            if (assembly < 0 || Menus.Count <= assembly)
            { }
            else if (Menus[assembly] is not MenuControl menu)
            { }
            else if (menu.Fields.OfType<UiField>().FirstOrDefault(f => f.ProcessName == AssemblyChecksums.UiMessages) is not UiField uiField)
            { }
            else
            { EventHandler_UiOpenRequested(this, new UiField(uiField, menu.IODevice.ProcessName, menu.IsSimultaneously)); }
        }
        catch (Exception ex)
        {
            Localize.Localize.Translate(thisType, "Cannot Select Index for MenuManager", out _, out var msg);
            LANRITROLib.Interfaces.NewShowErrorBoxEvent?.Invoke(msg);
            log.Warn(new LANRITROLib.Misc.Msg(msg, ex));
        }
    }

    #region Implement Events

    public event EventHandler? ApplicationCloseRequested;
    public event EventHandler? ApplicationClosing;
    public event EventHandler? CommandEvent;
    public event EventHandler? ConnectionDeviceStatusChanged;
    public event EventHandler? DeviceIdentified;
    public event EventHandler? FocusChanged;
    public event EventHandler? IsActiveChanged;
    public event EventHandler? IsConnectedChanged;
    public event EventHandler? NewDeviceRequested;
    public event EventHandler? UiCloseRequested;
    public event EventHandler? UiOpenRequested;
    public event EventHandler? UpdateConfiguration;
    public event EventHandler? UpdateEvent;

    /// <summary>
    /// Passes the UI manager's sender and arguments on unchanged.
    /// </summary>
    private void EventHandler_ApplicationClosing(object? sender, EventArgs e)
    { ApplicationClosing?.Invoke(sender, e); }
    private void EventHandler_CommandEvent(object? sender, EventArgs e)
    { }
    private void EventHandler_ConnectionDeviceStatusChanged(object? sender, EventArgs e)
    { ConnectionDeviceStatusChanged?.Invoke(sender, e); }
    private void EventHandler_DeviceIdentified(object? sender, EventArgs e)
    { DeviceIdentified?.Invoke(sender, e); }
    /// <summary>
    /// The cast of args.Parent to IODevice throws if the parent is another type. Only the first tab
    /// for that process name gets the new IsActive value. Subscribers then get a fresh empty
    /// EventArgs with the manager as sender.
    /// </summary>
    private void EventHandler_IsActiveChanged(object? sender, EventArgs e)
    {
        if (e is BoolEventArgs args && Menus.FirstOrDefault(m => m.IODevice.ProcessName == ((IODevice)args.Parent).ProcessName) is MenuTabBase menu)
        { menu.IsActive = args.Value; }

        EventArgs eventArgs = new();

        // The lambda parameter shadows the event of the same name: it is the subscriber's handler
        // that RaiseEvent passes in, not this manager's event.
        var method = new EventHandlerUi<EventHandler>((IsActiveChanged) => IsActiveChanged(this, eventArgs));

        // Locking Subscribers keeps raising from overlapping with other raises that take the same
        // lock.
        lock (Subscribers)
        { Subscribers.RaiseEvent<IIsActiveChangedEventSubscriber>(method); }
    }
    private void EventHandler_IsConnectedChanged(object? sender, EventArgs e)
    {
        // Same as IsActiveChanged: the parent must be an IODevice, and only the first matching tab
        // is updated.
        if (e is BoolEventArgs args && Menus.FirstOrDefault(m => m.IODevice.ProcessName == ((IODevice)args.Parent).ProcessName) is MenuTabBase menu)
        { menu.IsConnected = args.Value; }

        EventArgs eventArgs = new();

        EventHandlerUi<EventHandler> method = (IsConnectedChanged) => IsConnectedChanged(this, eventArgs);

        lock (Subscribers)
        { Subscribers.RaiseEvent<IIsConnectedChangedEventSubscriber>(method); }
    }
    private void EventHandler_NewDeviceRequested(object? sender, EventArgs e)
    {
        // ShallOpen and IsSimultaneously are read but not selected; reading them still throws
        // KeyNotFoundException for a missing key or InvalidCastException for a non-bool value.
        if (sender is Button button)
        {
            // Tag must be a sequence of dictionaries with DeviceName, ShallOpen and
            // IsSimultaneously keys. A non-sequence Tag makes the query throw
            // ArgumentNullException, and a repeated DeviceName makes ToDictionary throw. A
            // device's menus get its dictionary, with what else it tells (its connection).
            CreateNewMenu((from dictValue in button.Tag as IEnumerable<Dictionary<string, object>>
                          let DeviceName = (string)dictValue[AssemblyChecksums.DeviceName]
                          let ShallOpen = (bool)dictValue[AssemblyChecksums.ShallOpen]
                          let IsSimultaneously = (bool)dictValue[AssemblyChecksums.IsSimultaneously]
                          select (DeviceName, dictValue))
                          .ToDictionary(t => t.DeviceName, t => (object)t.dictValue));
        }
    }
    private void EventHandler_UiCloseRequested(object? sender, EventArgs e)
    {
        // e must be EventArgs<string>, or the cast throws when a subscriber is called; subscribers
        // get its Arg paired with false.
        EventHandlerUi<EventHandler<EventArgs<string, bool>>> method
                    = (UiCloseRequested) => UiCloseRequested!(this, new EventArgs<string, bool>(((EventArgs<string>)e).Arg, false));

        lock (Subscribers)
        { Subscribers.RaiseEvent<IUiCloseRequestedEventSubscriber>(method); }
    }
    private void EventHandler_UiOpenRequested(object? sender, EventArgs e)
    {
        // UiMessages fields go to every MenuControl through UiField_UpdateEvent and are not
        // forwarded to subscribers.
        if (e is UiField uiField && uiField.ProcessName == AssemblyChecksums.UiMessages)
        {
            if (log.IsTraceEnabled)
            {
                log.Trace($"UI Message received for { uiField.Parent!.ProcessName }, device type: {uiField.Parent.GetType().Name}");
            }

            foreach (MenuControl menu in Menus.OfType<MenuControl>())
            { menu.UiField_UpdateEvent(this, uiField); }

            return;
        }

        // Other requests reach subscribers as the screen string with false; e must be
        // EventArgs<string>.
        EventHandlerUi<EventHandler<EventArgs<string, bool>>> method
                    = (UiOpenRequested) => UiOpenRequested!(this, new EventArgs<string, bool>(((EventArgs<string>)e).Arg, false));

        lock (Subscribers)
        { Subscribers.RaiseEvent<IUiOpenRequestedEventSubscriber>(method); }
    }
    private void EventHandler_UpdateConfiguration(object? sender, EventArgs e)
    {
        // Passes the original arguments on with the manager as sender.
        EventHandlerUi<EventHandler> method = (UpdateConfiguration) => UpdateConfiguration!(this, e);

        lock (Subscribers)
        { Subscribers.RaiseEvent<IUpdateConfigurationEventSubscriber>(method); }
    }
    private void EventHandler_UpdateEvent(object? sender, EventArgs e)
    {
        // The tabs get the screen that tells its update as sender.
        EventHandlerUi<EventHandler> method = (UpdateEvent) => UpdateEvent!(sender, e);

        lock (Subscribers)
        { Subscribers.RaiseEvent<IUpdateEventEventSubscriber>(method); }
    }
    private void EventHandler_UiClosed(object? sender, EventArgs e)
    {
        // Removes the screen's UiMessages field from the first tab that is of a type registered
        // for the screen key and whose own field is a UiMessages one. If any step finds nothing,
        // the handler does nothing.
        if (sender is not IGetUiField provider)
        { }
        else if (provider.GetUiField(AssemblyChecksums.UiMessages, ((EventArgs<string>)e).Arg) is not UiField uiField)
        { }
        else if (!dictUiTypeMenuType.TryGetValue(((EventArgs<string>)e).Arg, out List<Type>? menutypes)
            || Menus.FirstOrDefault(m => menutypes.Contains(m.GetType()) && m.UiField?.ProcessName == AssemblyChecksums.UiMessages) is not MenuTabBase menu)
        { }
        else
        { menu.Fields.Remove(uiField); }
    }
    private void EventHandler_UiOpened(object? sender, EventArgs e)
    {
        if (sender is not IGetUiField provider)
        { }
        else if (provider.GetUiField(AssemblyChecksums.UiMessages, ((EventArgs<string>)e).Arg) is not UiField uiField)
        { }
        else if (e is EventArgs<string, string, bool, bool, bool> args)
        {
            bool Create;

            // A tab is created when no tab holds the field yet, or when the tab holding it is of a
            // type not registered for args.Arg; a key with no registration never triggers creation
            // through the second branch.
            if (Menus.FirstOrDefault(m => m.Fields.Contains(uiField)) is not MenuTabBase menu)
            { Create = true; }
            else if (dictUiTypeMenuType.TryGetValue(args.Arg, out List<Type>? menutypes) && !menutypes.Contains(menu.GetType()))
            { Create = true; }
            else
            { Create = false; }

            if (Create)
            {
                // The parameter is a tuple of the screen string, Arg2 and Arg3. It is not an
                // IDictionary, so CreateNewMenu will not select the tab.
                CreateNewMenu(new() { { ((EventArgs<string>)e).Arg, (((EventArgs<string>)e).Arg, args.Arg2, args.Arg3) } });
            }
        }
    }
    private void EventHandler_FocusChanged(object? sender, EventArgs e)
    {
        EventArgs eventArgs = new();

        // Subscribers get a fresh empty EventArgs rather than the incoming one.
        EventHandlerUi<EventHandler> method = (FocusChanged) => FocusChanged(this, eventArgs);

        lock (Subscribers)
        { Subscribers.RaiseEvent<IFocusChangedEventSubscriber>(method); }
    }

    private void EventHandler_AccessLevelChanged(object? sender, EventArgs e)
    {
        // This requests menus again for every device that currently has one (once for a device with
        // several menus).
        CreateNewMenu(Menus.GroupBy(m => m.IODevice.ProcessName).ToDictionary(g => g.Key, g => (object)new { ProcessName = g.Key, Open = true, g.First().IsSimultaneously }));
    }

    #endregion Implement Events

    /// <summary>
    /// Skipped in the designer. Without a UI manager, an error box is shown and the error logged.
    /// Each call adds the handlers again, so calling Init twice handles every event twice.
    /// </summary>
    public void Init()
    {
        if (DesignerProperties.GetIsInDesignMode(this)) { return; }

        if (UiManager == null!)
        {
            Localize.Localize.Translate(thisType, "Cannot get ServiceManager", out _, out var msg);
            LANRITROLib.Interfaces.NewShowErrorBoxEvent?.Invoke(msg);
            log.Error(msg);
            return;
        }

        Subscribe(UiManager, true);
    }

    /// <summary>
    /// The manager hears the UI manager: screens opened and closed, new devices and access levels
    /// make menus; the rest goes on to the tabs.
    /// </summary>
    private void Subscribe(UiManager manager, bool add)
    {
        if (add)
        {
            manager.AccessLevelChanged += EventHandler_AccessLevelChanged;
            manager.ApplicationClosing += EventHandler_ApplicationClosing;
            manager.ConnectionDeviceStatusChanged += EventHandler_ConnectionDeviceStatusChanged;
            manager.DeviceIdentified += EventHandler_DeviceIdentified;
            manager.FocusChanged += EventHandler_FocusChanged;
            manager.IsActiveChanged += EventHandler_IsActiveChanged;
            manager.IsConnectedChanged += EventHandler_IsConnectedChanged;
            manager.NewDeviceAdded += EventHandler_NewDeviceRequested;
            manager.UiClosed += EventHandler_UiClosed;
            manager.UiOpened += EventHandler_UiOpened;
            manager.UpdateConfiguration += EventHandler_UpdateConfiguration;
            manager.UpdateEvent += EventHandler_UpdateEvent;
        }
        else
        {
            manager.AccessLevelChanged -= EventHandler_AccessLevelChanged;
            manager.ApplicationClosing -= EventHandler_ApplicationClosing;
            manager.ConnectionDeviceStatusChanged -= EventHandler_ConnectionDeviceStatusChanged;
            manager.DeviceIdentified -= EventHandler_DeviceIdentified;
            manager.FocusChanged -= EventHandler_FocusChanged;
            manager.IsActiveChanged -= EventHandler_IsActiveChanged;
            manager.IsConnectedChanged -= EventHandler_IsConnectedChanged;
            manager.NewDeviceAdded -= EventHandler_NewDeviceRequested;
            manager.UiClosed -= EventHandler_UiClosed;
            manager.UiOpened -= EventHandler_UiOpened;
            manager.UpdateConfiguration -= EventHandler_UpdateConfiguration;
            manager.UpdateEvent -= EventHandler_UpdateEvent;
        }
    }

#nullable disable

    public void DeInit()
    {
        if (UiManager != null)
            Subscribe(UiManager, false);
    }

#nullable enable

    /// <summary>
    /// Keys are device process names resolved through IODevice.Get; unknown devices and devices
    /// with no registered types are skipped. The work runs later on the dispatcher, so this returns
    /// before any tab exists.
    /// </summary>
    private void CreateNewMenu(Dictionary<string, object> dict)
    {
        if (log.IsTraceEnabled)
        { log.Trace($"Create new Menu in Thread {Thread.CurrentThread.ManagedThreadId}, Device count {dict.Count}"); }

        Dispatcher.BeginInvoke((Action)delegate
        {
            // A null result leaves the collector null and is tolerated below; a result that does
            // not implement IValuesCollecting makes the cast throw.
            IValuesCollecting valuesCollector = (IValuesCollecting)UiManager.GetImplementor(typeof(IValuesCollecting).Name)!;

            foreach (var iDevice in dict.Keys.Select(IODevice.Get))
            {
                if (iDevice is not IODevice ioDevice)
                { continue; }

                if (!dictUiTypeMenuType.TryGetValue(ioDevice.ProcessName, out List<Type>? menutypes))
                { continue; }

                // true orders above false, so MenuControl subclasses are created before the other
                // types of a device.
                foreach (Type menutype in menutypes.OrderByDescending(mt => mt.IsSubclassOf(typeof(MenuControl))))
                {
                    // A device has one menu of a type.
                    if (Menus.Any(m => m.GetType() == menutype && m.IODevice == ioDevice))
                    { continue; }

                    // The menu gets the device and is initialized with this parameter object.
                    if (Activator.CreateInstance(menutype) is MenuTabBase menu)
                    {
                        menu.IODevice = ioDevice;
                        // The parameter is looked up by the device's ProcessName, so that name
                        // must equal the key that found the device, or a KeyNotFoundException
                        // follows.
                        menu.Init(dict[ioDevice.ProcessName]);
                        Add(menu);

                        // Disabled menus are not handed to the values collector, nor when there
                        // is none (a screen that collects them, GetImplementor).
                        if (menu.IsEnabled)
                        { valuesCollector?.Add(menu); }
                    }
                }

                // Only IDictionary parameters (NewDeviceRequested's) can select the new tab. The
                // tuples from UiOpened and the anonymous objects from AccessLevelChanged stop
                // here.
                if (dict[ioDevice.ProcessName] is not IDictionary<string, object> dictMenuParameter)
                { continue; }

                // Add inserts through the dispatcher, so the menus created above are not yet in
                // Menus here: the device's tab is chosen after them, where it stands.
                if (dictMenuParameter.TryGetValue(AssemblyChecksums.ShallOpen, out object val) && (bool)val)
                { Dispatcher.BeginInvoke((Action)(() => MenusSelectedIndex = Menus.IndexOf(Menus.FirstOrDefault(m => m.IODevice == ioDevice)!))); }
            }

            if (log.IsTraceEnabled)
            { log.Trace("Create new Menu completed"); }
        }, null);
    }

    #region Menu Events

    /// <summary>
    /// Every MenuControl that loaded stays referenced here; its forwarding handlers are never
    /// removed.
    /// </summary>
    private readonly HashSet<MenuControl> menusLoaded = [];

    private void Menu_Loaded(object sender, RoutedEventArgs e)
    {
        // Loaded can fire more than once for the same control; its handlers are added once.
        if (sender is MenuControl menuControl && menusLoaded.Add(menuControl))
        {
            // Every forwarded event uses this control as sender.
            menuControl.ApplicationCloseRequested += (sender, e) => ApplicationCloseRequested?.Invoke(this, e);
            menuControl.CommandEvent += (sender, e) => CommandEvent?.Invoke(this, e);
            menuControl.ConnectionDeviceStatusChanged += (sender, e) => ConnectionDeviceStatusChanged?.Invoke(this, e);
            menuControl.DeviceIdentified += (sender, e) => DeviceIdentified?.Invoke(this, e);
            menuControl.FocusChanged += (sender, e) => FocusChanged?.Invoke(this, e);
            menuControl.IsActiveChanged += (sender, e) => IsActiveChanged?.Invoke(this, e);
            menuControl.IsConnectedChanged += (sender, e) => IsConnectedChanged?.Invoke(this, e);
            menuControl.NewDeviceRequested += (sender, e) => NewDeviceRequested?.Invoke(this, e);
            menuControl.UiCloseRequested += (sender, e) => UiCloseRequested?.Invoke(this, e);
            menuControl.UiOpenRequested += (sender, e) => UiOpenRequested?.Invoke(this, e);
            menuControl.UpdateEvent += (sender, e) => UpdateEvent?.Invoke(this, e);
        }
    }

    #endregion Menu Events

    /// <summary>
    /// Queued on the dispatcher. The same instance is not added twice. Failures are shown in an
    /// error box and logged as warnings.
    /// </summary>
    private void Add(MenuTabBase child)
    {
        lock (lockerMenus)
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                try
                {
                    if (!Menus.Contains(child))
                    {
                        if (log.IsTraceEnabled)
                        { log.Trace($"Menu for device '{child.IODevice}' was added ({Thread.CurrentThread.ManagedThreadId})"); }

                        // Inserts after the last tab whose device the new one compares greater
                        // than, keeping Menus sorted by device. For example, with tabs for devices
                        // A, B and D, a tab for C goes after B at index 2. With no such tab,
                        // LastOrDefault gives null, IndexOf gives -1 and the tab goes in at 0. A
                        // tab whose device the new one is not greater than stays after it, so tabs
                        // of the same device end up in front of existing ones.
                        Menus.Insert(Menus.IndexOf(Menus.LastOrDefault(i => child.IODevice > i.IODevice)!) + 1, child);
                        // Join runs only after the tab is in Menus.
                        Join(child, true);
                    }
                    else
                    {
                        if (log.IsTraceEnabled)
                        { log.Trace($"Menu for device '{child.IODevice}' existed, cannot duplicate ({Thread.CurrentThread.ManagedThreadId})"); }
                    }
                }
                catch (Exception ex)
                {
                    Localize.Localize.Translate(thisType, "Cannot create Menu for device with %devicetype% and %ProcessName%",
                        out _, out var msg,
                        Replace("%devicetype%", child.IODevice.GetType().FullName), Replace("%ProcessName%", child.IODevice.ProcessName));
                    LANRITROLib.Interfaces.NewShowErrorBoxEvent?.Invoke(msg);
                    log.Warn(new LANRITROLib.Misc.Msg(msg, ex));
                }
            }, null);
        }
    }

    /// <summary>
    /// Queued on the dispatcher like Add. The tab is matched by reference, and a tab that is not
    /// found is only traced.
    /// </summary>
    private void Remove(MenuTabBase child)
    {
        lock (lockerMenus)
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                try
                {
                    if (Menus.FirstOrDefault(m => child == m) is MenuTabBase menu)
                    {
                        if (log.IsTraceEnabled)
                        { log.Trace($"Menu for device '{menu.IODevice}' was removed ({Thread.CurrentThread.ManagedThreadId})"); }

                        Menus.Remove(menu);
                        // Join with false runs after the tab has left Menus, mirroring Add.
                        Join(menu, false);
                    }
                    else
                    {
                        if (log.IsTraceEnabled)
                        { log.Trace($"Menu for device '{child.IODevice}' not found, cannot remove ({Thread.CurrentThread.ManagedThreadId})"); }
                    }
                }
                catch (Exception ex)
                {
                    Localize.Localize.Translate(thisType, "Cannot remove Menu for device with %devicetype% and %ProcessName%",
                        out _, out var msg,
                        Replace("%devicetype%", child.IODevice.GetType().FullName), Replace("%ProcessName%", child.IODevice.ProcessName));
                    LANRITROLib.Interfaces.NewShowErrorBoxEvent?.Invoke(msg);
                    log.Warn(new LANRITROLib.Misc.Msg(msg, ex));
                }
            }, null);
        }
    }
}
