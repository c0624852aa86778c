/*
 * A WPF tab for one device's connection settings and tools. Init copies the device's port name, IP
 * address, baud rate and connection type into the *New properties, fills the combo boxes, makes
 * the control its own DataContext and sets the screen buttons' flags from the access level.
 * CommandButton_Click looks up the sender's Tag in DictCommandAction, which either opens a device
 * screen with the tab's parameters, raises a device command, or runs Check. Check reads the combo
 * boxes and, only when they differ from the *New properties, stores them and raises
 * UpdateConnection with them. Selection and device-status changes switch which boxes accept
 * typing, on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LANRITRO.Configuration;
using LANRITRO.IO.Interfaces.Serial;
using LANRITRO.UI.Base;
using LANRITRO.UI.Interfaces;
using LANRITRO.UI.Menu.Common;

namespace LANRITRO.UI.Menu;

/// <summary>
/// Interaktionslogik für MenuTabPlvcDeviceInfo.xaml
/// </summary>
public partial class MenuTabPlvcDeviceInfo : MenuTabPlvcBase, IHasSupportsUpdateConfiguration
{
    /// <summary>
    /// Flag for the batch processor screen's button, set by ProcessAccessLevelChanged. Like every
    /// bool property registered here without a default, it starts false, so the button stays
    /// disabled until Init has run with a base that succeeded.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUiShowPlvcBatchProcessorProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUiShowPlvcBatchProcessor),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUiShowPlvcBatchProcessorChanged));

    public bool CanExecuteUiShowPlvcBatchProcessor
    {
        get => (bool)GetValue(CanExecuteUiShowPlvcBatchProcessorProperty);
        set => SetValue(CanExecuteUiShowPlvcBatchProcessorProperty, value);
    }

    /// <summary>
    /// Empty change callback, as for every property in this class: a new value is only stored, and
    /// whatever reacts to it does so through a binding, not through code here.
    /// </summary>
    private static void OnCanExecuteUiShowPlvcBatchProcessorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Flag for the cyclic message receiver screen's button, taken from the access level in
    /// ProcessAccessLevelChanged.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUiShowPlvcCyclicMessageReceiverProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUiShowPlvcCyclicMessageReceiver),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUiShowPlvcCyclicMessageReceiverChanged));

    public bool CanExecuteUiShowPlvcCyclicMessageReceiver
    {
        get => (bool)GetValue(CanExecuteUiShowPlvcCyclicMessageReceiverProperty);
        set => SetValue(CanExecuteUiShowPlvcCyclicMessageReceiverProperty, value);
    }

    private static void OnCanExecuteUiShowPlvcCyclicMessageReceiverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Flag for the scope screen's button, taken from the access level in
    /// ProcessAccessLevelChanged.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUiShowPlvcScopeProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUiShowPlvcScope),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUiShowPlvcScopeChanged));

    public bool CanExecuteUiShowPlvcScope
    {
        get => (bool)GetValue(CanExecuteUiShowPlvcScopeProperty);
        set => SetValue(CanExecuteUiShowPlvcScopeProperty, value);
    }

    private static void OnCanExecuteUiShowPlvcScopeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Flag for the terminal screen's button, taken from the access level in
    /// ProcessAccessLevelChanged.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUiShowPlvcTerminalProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUiShowPlvcTerminal),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUiShowPlvcTerminalChanged));

    public bool CanExecuteUiShowPlvcTerminal
    {
        get => (bool)GetValue(CanExecuteUiShowPlvcTerminalProperty);
        set => SetValue(CanExecuteUiShowPlvcTerminalProperty, value);
    }

    private static void OnCanExecuteUiShowPlvcTerminalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Flag for the transmit binary screen's button, taken from the access level in
    /// ProcessAccessLevelChanged.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUiShowPlvcTransmitBinaryProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUiShowPlvcTransmitBinary),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUiShowPlvcTransmitBinaryChanged));

    public bool CanExecuteUiShowPlvcTransmitBinary
    {
        get => (bool)GetValue(CanExecuteUiShowPlvcTransmitBinaryProperty);
        set => SetValue(CanExecuteUiShowPlvcTransmitBinaryProperty, value);
    }

    private static void OnCanExecuteUiShowPlvcTransmitBinaryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Flag for the visualizer screen's button, taken from the access level in
    /// ProcessAccessLevelChanged.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUiShowPlvcVisualizerProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUiShowPlvcVisualizer),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUiShowPlvcVisualizerChanged));

    public bool CanExecuteUiShowPlvcVisualizer
    {
        get => (bool)GetValue(CanExecuteUiShowPlvcVisualizerProperty);
        set => SetValue(CanExecuteUiShowPlvcVisualizerProperty, value);
    }

    private static void OnCanExecuteUiShowPlvcVisualizerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// ProcessAccessLevelChanged does not set this flag, although InitDictCommandAction has a Watch
    /// command; it keeps its default false unless something else sets it.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUiShowPlvcWatchProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUiShowPlvcWatch),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUiShowPlvcWatchChanged));

    public bool CanExecuteUiShowPlvcWatch
    {
        get => (bool)GetValue(CanExecuteUiShowPlvcWatchProperty);
        set => SetValue(CanExecuteUiShowPlvcWatchProperty, value);
    }

    private static void OnCanExecuteUiShowPlvcWatchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// This flag, and those for SaveToEeprom and ResetSoft below, are not set from the access level
    /// here; they keep their default false unless something else sets them.
    /// </summary>
    public static readonly DependencyProperty CanExecuteUpdateConnectionProperty =
        DependencyProperty.Register(
            nameof(CanExecuteUpdateConnection),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteUpdateConnectionChanged));

    public bool CanExecuteUpdateConnection
    {
        get => (bool)GetValue(CanExecuteUpdateConnectionProperty);
        set => SetValue(CanExecuteUpdateConnectionProperty, value);
    }

    private static void OnCanExecuteUpdateConnectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty CanExecuteSaveToEepromProperty =
        DependencyProperty.Register(
            nameof(CanExecuteSaveToEeprom),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteSaveToEepromChanged));

    public bool CanExecuteSaveToEeprom
    {
        get => (bool)GetValue(CanExecuteSaveToEepromProperty);
        set => SetValue(CanExecuteSaveToEepromProperty, value);
    }

    private static void OnCanExecuteSaveToEepromChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty CanExecuteResetSoftProperty =
        DependencyProperty.Register(
            nameof(CanExecuteResetSoft),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnCanExecuteResetSoftChanged));

    public bool CanExecuteResetSoft
    {
        get => (bool)GetValue(CanExecuteResetSoftProperty);
        set => SetValue(CanExecuteResetSoftProperty, value);
    }

    private static void OnCanExecuteResetSoftChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    // Damit ausgeblendet werden kann-Anmerkung: Wurde deshalb eingefuehrt, weil im Designer ausgeblendet werden soll,
    // im Menu aber eingeblendet werden soll.
    public static readonly DependencyProperty ComboBoxPCanUsbDeviceIsVisibleProperty =
        DependencyProperty.Register(
            nameof(ComboBoxPCanUsbDeviceIsVisible),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnComboBoxPCanUsbDeviceIsVisibleChanged));

    /// <summary>
    /// Shows the combo box for choosing a USB CAN device, per the note above; starts false.
    /// </summary>
    public bool ComboBoxPCanUsbDeviceIsVisible
    {
        get => (bool)GetValue(ComboBoxPCanUsbDeviceIsVisibleProperty);
        set => SetValue(ComboBoxPCanUsbDeviceIsVisibleProperty, value);
    }

    private static void OnComboBoxPCanUsbDeviceIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    // Damit ausgeblendet werden kann-Anmerkung: Wurde deshalb eingefuehrt, weil im Designer ausgeblendet werden soll,
    // im Menu aber eingeblendet werden soll.
    public static readonly DependencyProperty ComboBoxNetworkDeviceIsVisibleProperty =
        DependencyProperty.Register(
            nameof(ComboBoxNetworkDeviceIsVisible),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnComboBoxNetworkDeviceIsVisibleChanged));

    /// <summary>
    /// Shows the combo box for choosing a network device, per the note above; starts false.
    /// </summary>
    public bool ComboBoxNetworkDeviceIsVisible
    {
        get => (bool)GetValue(ComboBoxNetworkDeviceIsVisibleProperty);
        set => SetValue(ComboBoxNetworkDeviceIsVisibleProperty, value);
    }

    private static void OnComboBoxNetworkDeviceIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    // Damit ausgeblendet werden kann-Anmerkung: Wurde deshalb eingefuehrt, weil im Designer ausgeblendet werden soll,
    // im Menu aber eingeblendet werden soll.
    public static readonly DependencyProperty ComboBoxSerialDeviceIsVisibleProperty =
        DependencyProperty.Register(
            nameof(ComboBoxSerialDeviceIsVisible),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnComboBoxSerialDeviceIsVisibleChanged));

    /// <summary>
    /// Shows the combo box for choosing a serial device, per the note above; starts false.
    /// </summary>
    public bool ComboBoxSerialDeviceIsVisible
    {
        get => (bool)GetValue(ComboBoxSerialDeviceIsVisibleProperty);
        set => SetValue(ComboBoxSerialDeviceIsVisibleProperty, value);
    }

    private static void OnComboBoxSerialDeviceIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    // Damit ausgeblendet werden kann-Anmerkung: Wurde deshalb eingefuehrt, weil im Designer ausgeblendet werden soll,
    // im Menu aber eingeblendet werden soll.
    public static readonly DependencyProperty ComboBoxConnectionTypeIsVisibleProperty =
        DependencyProperty.Register(
            nameof(ComboBoxConnectionTypeIsVisible),
            typeof(bool),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnComboBoxConnectionTypeIsVisibleChanged));

    /// <summary>
    /// Shows the combo box for choosing the connection type, per the note above; starts false.
    /// </summary>
    public bool ComboBoxConnectionTypeIsVisible
    {
        get => (bool)GetValue(ComboBoxConnectionTypeIsVisibleProperty);
        set => SetValue(ComboBoxConnectionTypeIsVisibleProperty, value);
    }

    private static void OnComboBoxConnectionTypeIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Width for the combo boxes. Registered as a double without a default, so it reads 0.0 until
    /// it is set.
    /// </summary>
    public static readonly DependencyProperty ComboBoxWidthProperty =
        DependencyProperty.Register(
            nameof(ComboBoxWidth),
            typeof(double),
            typeof(MenuTabPlvcDeviceInfo),
            new PropertyMetadata(OnComboBoxWidthChanged));

    public double ComboBoxWidth
    {
        get => (double)GetValue(ComboBoxWidthProperty);
        set => SetValue(ComboBoxWidthProperty, value);
    }

    private static void OnComboBoxWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Required by IHasSupportsUpdateConfiguration; a plain auto property with no logic of its own,
    /// so it stays null until something assigns it.
    /// </summary>
    public bool? SupportsUpdateConfiguration { get; set; }

    /// <summary>
    /// The connection last taken, first from the device in Init, then from the boxes in Check.
    /// Check compares the boxes against these, and RequestToUpdateConnection sends them, so they
    /// must hold the values already asked for.
    /// </summary>
    public string PortNameNew { get; set; }
    public string IpAddressNew { get; set; }
    public int? BaudRateNew { get; set; }
    public string ConnectionTypeNew { get; set; }

    /// <summary>
    /// Seeded in Init, with 0xFF when the device has none; RequestToUpdateConnection does not send
    /// them.
    /// </summary>
    public byte? DeviceHandleNew { get; set; }
    public byte? DeviceIndexNew { get; set; }

    public MenuTabPlvcDeviceInfo()
    {
        // InitializeComponent creates ComboBoxConnectionType, so it must run before the handler is
        // attached below, or the field would still be null.
        InitializeComponent();
        // Passes the selected item's text, or null when the selection is not a ComboBoxItem with
        // string content.
        ComboBoxConnectionType.SelectionChanged += (sender, e) => ConnectionTypeChanged((ComboBoxConnectionType.SelectedItem as ComboBoxItem)?.Content as string);
    }

    /// <summary>
    /// Parses the text as a byte: "12" gives 12, while "256", "-1", "abc" or null give null,
    /// because TryParse only accepts 0 to 255.
    /// </summary>
    private byte? GetDeviceIndex(string value)
    {
        return byte.TryParse(value, out var result) ? result : null;
    }

    /// <summary>
    /// Returns false without setting any fields when base initialisation fails. On success, the
    /// new-value fields are seeded from the tab's device so that Check only reacts to real changes,
    /// and the combo boxes offer the ports, connection types and baud rates, showing the device's.
    /// </summary>
    public override bool Init(object o)
    {
        if (base.Init(o) == false)
        {
            return false;
        }

        // Copying the device's values first means a Check right after Init finds no difference and
        // sends nothing.
        PortNameNew = PortName;
        IpAddressNew = IpAddress;
        BaudRateNew = BaudRate;
        ConnectionTypeNew = ConnectionType;

        DeviceHandleNew = DeviceHandle ?? 0xFF;
        DeviceIndexNew = DeviceIndex ?? 0xFF;

        // Every call appends the current ports to the items already present.
        foreach (var portName in LANRITRO.IO.Serial.Helper.GetPortNames())
            ComboBoxPortName.Items.Add(new ComboBoxItem { Content = portName });
        ComboBoxPortName.Text = PortNameNew;
        InitComboBoxConnectionType(ComboBoxConnectionType);
        ComboBoxConnectionType.Text = ConnectionTypeNew;
        InitComboBoxSerialDeviceBaudRate(ComboBoxBaudRate);
        ComboBoxBaudRate.Text = BaudRateNew?.ToString();
        ComboBoxIpAddress.Text = IpAddressNew;

        // With the control as its own DataContext, bindings in the view resolve against the
        // CanExecute and visibility properties declared here.
        DataContext = this;
        // Runs once now, so the flags are right before the first change of access level.
        ProcessAccessLevelChanged();
        // The event may be raised off the UI thread, and dependency properties may only be set on
        // the thread that owns the control, hence Dispatcher.Invoke.
        AccessLevel.AccessLevelChanged += (sender, e) => Dispatcher.Invoke(ProcessAccessLevelChanged);
        return true;
    }

    /// <summary>
    /// The screens' buttons follow the access level in force.
    /// </summary>
    private void ProcessAccessLevelChanged()
    {
        // Each flag is asked of PlvcViewModelCommand with the same level, so one access-level
        // change updates all six buttons together.
        ulong? accesslevel = AccessLevel.Get();
        CanExecuteUiShowPlvcBatchProcessor = PlvcViewModelCommand.CanExecute(Key.PlvcBatchProcessor, accesslevel);
        CanExecuteUiShowPlvcCyclicMessageReceiver = PlvcViewModelCommand.CanExecute(Key.PlvcCyclicMessageReceiver, accesslevel);
        CanExecuteUiShowPlvcScope = PlvcViewModelCommand.CanExecute(Key.PlvcScope, accesslevel);
        CanExecuteUiShowPlvcTerminal = PlvcViewModelCommand.CanExecute(Key.PlvcTerminal, accesslevel);
        CanExecuteUiShowPlvcTransmitBinary = PlvcViewModelCommand.CanExecute(Key.PlvcTransmitBinary, accesslevel);
        CanExecuteUiShowPlvcVisualizer = PlvcViewModelCommand.CanExecute(Key.PlvcVisualizer, accesslevel);
    }

    /// <summary>
    /// Each command of the tab's buttons (their Tag) and what it does: the screens of the device
    /// by their key, and commands for the device.
    /// </summary>
    protected override void InitDictCommandAction()
    {
        // The base entries are added first; a key set again below replaces the base's action for
        // that key.
        base.InitDictCommandAction();

        // GetParameterPairs runs when the button is clicked, not here, so each screen gets the
        // parameters as they are at that moment.
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcTerminal] = _ => RequestUi(Key.PlvcTerminal, GetParameterPairs());
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcCyclicMessageReceiver] = _ => RequestUi(Key.PlvcCyclicMessageReceiver, GetParameterPairs());
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcBatchProcessor] = _ => RequestUi(Key.PlvcBatchProcessor, GetParameterPairs());
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcTransmitBinary] = _ => RequestUi(Key.PlvcTransmitBinary, GetParameterPairs());
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcScope] = _ => RequestUi(Key.PlvcScope, GetParameterPairs());
        // The Watch button opens Key.WatchControl, not a key of the Plvc family like the other
        // screens.
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcWatch] = _ => RequestUi(Key.WatchControl, GetParameterPairs());
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcVisualizer] = _ => RequestUi(Key.PlvcVisualizer, GetParameterPairs());
        // UpdateConnection goes through Check, so pressing it with unchanged boxes sends nothing.
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UpdateConnection] = _ => Check();
        // The device's process name is passed, or null when there is no IODevice.
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.SaveToEeprom] = _ => OnCommandEvent(Key.Command.SaveToEeprom, IODevice?.ProcessName);
        DictCommandAction[PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.ResetSoft] = _ => OnCommandEvent(Key.Command.ResetSoft, IODevice?.ProcessName);
    }

    /// <summary>
    /// Runs the command of the button (its Tag).
    /// </summary>
    private void CommandButton_Click(object sender, RoutedEventArgs e)
    {
        // A sender without a string Tag, or a Tag with no entry in the dictionary, is ignored. The
        // true passed in is discarded by the actions registered in this class.
        if ((sender as FrameworkElement)?.Tag is string command && DictCommandAction.TryGetValue(command, out var action))
            action(true);
    }

    /// <summary>
    /// Only the serial type has a port to type, the others an IP address; a network device has no
    /// baud rate to type. A read-only box still offers its list (a port with "Automatic").
    /// </summary>
    private void MakeUiChangesForProcessConnectionStatusChanged()
    {
        // Called from device-status events that may arrive off the UI thread, so the boxes are
        // changed through the Dispatcher.
        Dispatcher.Invoke(() =>
        {
            // Without a selection, the last type taken is used.
            var connectionType = (ComboBoxConnectionType.SelectedItem as ComboBoxItem)?.Content as string ?? ConnectionTypeNew;
            // The three checks give: Serial, where port and baud rate are typed and IP is
            // read-only; Network, where only the IP is typed; any other type, where IP and baud
            // rate are typed and the port is read-only.
            ComboBoxPortName.IsReadOnly = connectionType != ConnectionTypes.SERIAL;
            ComboBoxIpAddress.IsReadOnly = connectionType == ConnectionTypes.SERIAL;
            ComboBoxBaudRate.IsReadOnly = connectionType == ConnectionTypes.NETWORK;
        });
    }

    /// <summary>
    /// Reached from the SelectionChanged handler attached in the constructor; the string passed in
    /// is not used, since MakeUiChangesForProcessConnectionStatusChanged reads the selection
    /// itself.
    /// </summary>
    protected override void ConnectionTypeChanged(string connectionType)
    {
        MakeUiChangesForProcessConnectionStatusChanged();
    }

    /// <summary>
    /// A change of the device's connection status applies the same read-only rules as a change of
    /// type.
    /// </summary>
    protected override void ProcessConnectionDeviceStatusChanged(object sender, EventArgs e)
    {
        MakeUiChangesForProcessConnectionStatusChanged();
    }

    /// <summary>
    /// A StackPanel with the label above the combo box, since a StackPanel stacks vertically by
    /// default.
    /// </summary>
    private static StackPanel GetStackPanel(string content, double width, EventHandler dropdownopened, EventHandler dropdownclosed)
    {
        var stackPanel = new StackPanel();
        stackPanel.Children.Add(GetLabel(content));
        stackPanel.Children.Add(GetComboBox(width, dropdownopened, dropdownclosed));
        return stackPanel;
    }

    private static StackPanel GetStackPanelSerialDevice(string content, double width, EventHandler dropdownopened, EventHandler dropdownclosed)
    {
        var stackPanel = new StackPanel();
        stackPanel.Children.Add(GetLabel(content));
        stackPanel.Children.Add(GetComboBoxSerialDevice(width, dropdownopened, dropdownclosed));
        return stackPanel;
    }

    private static Label GetLabel(string content)
    {
        var label = new Label();
        label.Content = content;
        return label;
    }

    /// <summary>
    /// The caller's handlers are attached to the drop-down's opening and closing.
    /// IsSynchronizedWithCurrentItem keeps the selection in step with the current item of the
    /// items' collection view.
    /// </summary>
    private static ComboBox GetComboBox(double width, EventHandler dropdownopened, EventHandler dropdownclosed)
    {
        var comboBox = ComboBoxMenu.GetGridComboBox(new Binding(), new Binding());
        comboBox.Width = width;
        comboBox.ItemTemplate = GetDataTemplateForPortInfo();
        comboBox.DropDownOpened += dropdownopened;
        comboBox.DropDownClosed += dropdownclosed;
        comboBox.IsEditable = true;
        comboBox.IsSynchronizedWithCurrentItem = true;
        return comboBox;
    }

    /// <summary>
    /// Same as GetComboBox, but it selects by the port's name.
    /// </summary>
    private static ComboBox GetComboBoxSerialDevice(double width, EventHandler dropdownopened, EventHandler dropdownclosed)
    {
        // Builds the same combo box as GetComboBox, then sets SelectedValuePath so that
        // SelectedValue gives the selected item's Portname.
        var comboBox = ComboBoxMenu.GetGridComboBox(new Binding(), new Binding());
        comboBox.Width = width;
        comboBox.ItemTemplate = GetDataTemplateForPortInfo();
        comboBox.DropDownOpened += dropdownopened;
        comboBox.DropDownClosed += dropdownclosed;
        comboBox.IsEditable = true;
        comboBox.IsSynchronizedWithCurrentItem = true;
        comboBox.SelectedValuePath = nameof(IPortInfo.Portname);
        return comboBox;
    }

    /// <summary>
    /// Builds the item template in code: a StackPanel holding one TextBlock bound one way to
    /// DisplayName.
    /// </summary>
    private static DataTemplate GetDataTemplateForPortInfo()
    {
        var textBlock = new FrameworkElementFactory(typeof(TextBlock));
        // The path comes from nameof, so renaming DisplayName on IPortInfo keeps the binding
        // pointing at it.
        textBlock.SetBinding(TextBlock.TextProperty, new Binding(nameof(IPortInfo.DisplayName))
        {
            Mode = BindingMode.OneWay
        });

        var stackPanel = new FrameworkElementFactory(typeof(StackPanel));
        stackPanel.AppendChild(textBlock);

        // The template is set as ItemTemplate directly by the builders, so it applies to their
        // items whatever their type.
        var datatemplate = new DataTemplate(typeof(IPortInfo))
        {
            VisualTree = stackPanel
        };
        return datatemplate;
    }

    /// <summary>
    /// Asks for the device's connection to be updated to the new values (command UpdateConnection,
    /// with the device and its new port, IP address, baud rate and type).
    /// </summary>
    private void RequestToUpdateConnection()
    {
        // The receiver finds the values by these keys. "DeviceId" is a literal, and the others are
        // "PortName", "IpAddress", "BaudRate" and "ConnectionType" from nameof, so renaming those
        // properties changes the keys sent. BaudRate may be null.
        OnCommandEvent(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UpdateConnection, new Dictionary<string, object>
        {
            { "DeviceId", IODevice?.ProcessName },
            { nameof(PortName), PortNameNew },
            { nameof(IpAddress), IpAddressNew },
            { nameof(BaudRate), BaudRateNew },
            { nameof(ConnectionType), ConnectionTypeNew },
        });
    }

    /// <summary>
    /// Reads the connection chosen (the port's name of the selection, else the text typed, so a
    /// port entered by hand in the editable combo box still counts; the IP address, baud rate and
    /// type) and, when it differs from the new values (case-insensitive, so "COM3" and "Com3" count
    /// as equal), takes it and asks for the update.
    /// </summary>
    private void Check()
    {
        // A selected item's text wins over the typed text, and if both are missing the port is an
        // empty string.
        var value = (ComboBoxPortName.SelectedItem as ComboBoxItem)?.Content as string ?? ComboBoxPortName.Text ?? string.Empty;
        // A null IP text becomes an empty string, so a missing address still compares.
        var ipAddress = ComboBoxIpAddress.Text ?? string.Empty;
        // A baud rate that is not a whole number, such as "fast" or an empty box, becomes null.
        // With BaudRateNew at 115200 this counts as a change, and null is sent.
        int? baudRate = int.TryParse((ComboBoxBaudRate.SelectedItem as ComboBoxItem)?.Content as string ?? ComboBoxBaudRate.Text, out int rate) ? rate : null;
        // Without a selection the type falls back to the one already taken, so an empty selection
        // never counts as a change.
        var connectionType = (ComboBoxConnectionType.SelectedItem as ComboBoxItem)?.Content as string ?? ConnectionTypeNew;

        if (string.Equals(value, PortNameNew, StringComparison.CurrentCultureIgnoreCase) && string.Equals(ipAddress, IpAddressNew ?? string.Empty)
            && baudRate == BaudRateNew && connectionType == ConnectionTypeNew)
        {
            return;
        }

        // The new values are stored before the request, so the same boxes checked again do not
        // send a second time.
        PortNameNew = value;
        IpAddressNew = ipAddress;
        BaudRateNew = baudRate;
        ConnectionTypeNew = connectionType;
        RequestToUpdateConnection();
    }

    /// <summary>
    /// The connection types as the combo box tells them (InitComboBoxConnectionType), and the
    /// network's.
    /// </summary>
    private static class ConnectionTypes
    {
        public const string SERIAL = "Serial";
        public const string NETWORK = "Network";
    }

    private KeyValuePair<string, object>[] GetParameterPairs()
    {
        // Enumerates GetParameter once into an array, so the screen receives a fixed copy of the
        // pairs as they are at the call.
        return new List<KeyValuePair<string, object>>(GetParameter()).ToArray();
    }
}
