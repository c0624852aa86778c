using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LANRITRO.Configuration;
using LANRITRO.Configuration.Plvc;
using LANRITRO.Devices.Plvc.Messages;
using LANRITRO.Devices.Plvc.Messages.Download;
using LANRITRO.Devices.Plvc.Messages.General;
using LANRITRO.IO.Interfaces.Serial;
using LANRITRO.UI.Base;
using LANRITRO.UI.Base.Command;
using LANRITRO.UI.Base.Device;
using LANRITRO.UI.Devices.Plvc.Base;
using LANRITRO.UI.Devices.Plvc.Base.Command;
using LANRITRO.UI.Interfaces;
using LANRITRO.UI.Menu.Common;

namespace LANRITRO.UI.Menu;

/// <summary>
/// Interaktionslogik für MenuTabPlvcDeviceInfo.xaml
/// </summary>
public partial class MenuTabPlvcDeviceInfo : MenuTabPlvcBase, IHasSupportsUpdateConfiguration
{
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

    private static void OnCanExecuteUiShowPlvcBatchProcessorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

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

    public bool ComboBoxConnectionTypeIsVisible
    {
        get => (bool)GetValue(ComboBoxConnectionTypeIsVisibleProperty);
        set => SetValue(ComboBoxConnectionTypeIsVisibleProperty, value);
    }

    private static void OnComboBoxConnectionTypeIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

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
    /// Nullable so that "not set" can be told apart from false.
    /// </summary>
    public bool? SupportsUpdateConfiguration { get; set; }

    public string PortNameNew { get; set; }
    public string IpAddressNew { get; set; }
    public int? BaudRateNew { get; set; }
    public string ConnectionTypeNew { get; set; }

    public byte? DeviceHandleNew { get; set; }
    public byte? DeviceIndexNew { get; set; }

    public MenuTabPlvcDeviceInfo()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns null for text that is not a whole number from 0 to 255.
    /// </summary>
    private byte? GetDeviceIndex(string value)
    {
        return byte.TryParse(value, out var result) ? result : null;
    }

    /// <summary>
    /// Returns false without subscribing to events or setting any fields when base initialisation
    /// fails. On success, the new-value fields are seeded from the model so that Check only reacts
    /// to real changes. Every call subscribes the two events again, so calling Init twice on the
    /// same instance would run the handler twice.
    /// </summary>
    public override bool Init(object o)
    {
        if (base.Init(o) == false)
        {
            return false;
        }

        // Both the device status event and the connection status event go to the same handler, so
        // either one refreshes the UI.
        ConnectionsWithConfigurationManager.ProcessConnectionDeviceStatusChanged += ProcessConnectionDeviceStatusChanged;
        ConnectionsWithConfigurationManager.ProcessConnectionStatusChanged += ProcessConnectionDeviceStatusChanged;

        var plvcDevice = Model as PlvcDevice;
        PortNameNew = plvcDevice?.PortName;
        IpAddressNew = plvcDevice?.IpAddress;
        BaudRateNew = plvcDevice?.BaudRate;
        // UDP is the type for both network device classes. A model of any other type leaves
        // ConnectionTypeNew unchanged.
        if (plvcDevice is PlvcDeviceNetwork plvcDeviceNetwork)
        {
            ConnectionTypeNew = ConnectionType.UDP;
        }
        else if (plvcDevice is PlvcDeviceNetworkBlendenbox plvcDeviceNetworkBlendenbox)
        {
            ConnectionTypeNew = ConnectionType.UDP;
        }
        else if (plvcDevice is PlvcDeviceCan plvcDeviceCan)
        {
            ConnectionTypeNew = ConnectionType.CAN;
        }
        else if (plvcDevice is PlvcDeviceSerial plvcDeviceSerial)
        {
            ConnectionTypeNew = ConnectionType.SERIAL;
        }

        // A missing device yields 0xFF for both handle and index instead of null.
        DeviceHandleNew = plvcDevice?.Configuration.DeviceHandle ?? 0xFF;
        DeviceIndexNew = plvcDevice?.DeviceIndex ?? 0xFF;

        // The control is its own binding source, so the XAML binds directly to the dependency
        // properties and the *New properties above.
        DataContext = this;
        return true;
    }

    /// <summary>
    /// Each command is registered together with the current value of its CanExecute property. It
    /// reads the value at the time of this call, so later changes to the property are not passed to
    /// AddCommandAction here.
    /// </summary>
    protected override void InitDictCommandAction()
    {
        base.InitDictCommandAction();

        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcTerminal,
            OnCommandUiShowPlvcTerminal, CanExecuteUiShowPlvcTerminal);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcCyclicMessageReceiver,
            OnCommandPlvcCyclicMessageReceiver, CanExecuteUiShowPlvcCyclicMessageReceiver);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcBatchProcessor,
            OnCommandUiShowPlvcBatchProcessor, CanExecuteUiShowPlvcBatchProcessor);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcTransmitBinary,
            OnCommandUiShowPlvcTransmitBinary, CanExecuteUiShowPlvcTransmitBinary);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcScope,
            OnCommandUiShowPlvcScope, CanExecuteUiShowPlvcScope);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcWatch,
            OnCommandUiShowPlvcWatch, CanExecuteUiShowPlvcWatch);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UiShowPlvcVisualizer,
            OnCommandUiShowPlvcVisualizer, CanExecuteUiShowPlvcVisualizer);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.UpdateConnection,
            OnCommandUpdateConnection, CanExecuteUpdateConnection);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.SaveToEeprom,
            OnCommandSaveToEeprom, CanExecuteSaveToEeprom);
        PlvcViewModelCommand.AddCommandAction(PlvcViewModelCommand.UiShowTab.AtDevice.General.TabPortInfo.ResetSoft,
            OnCommandResetSoft, CanExecuteResetSoft);

        ModelChanged += OnModelChanged;
        // Runs the model-change handler once for the current model, so the tab is filled without
        // waiting for the first ModelChanged event.
        OnModelChanged(Model, Model);
    }

    protected override void ConnectionTypeChanged(string connectionType)
    {
        MakeUiChangesForProcessConnectionStatusChanged();
    }

    protected override void ProcessConnectionDeviceStatusChanged(object sender, EventArgs e)
    {
        MakeUiChangesForProcessConnectionStatusChanged();
    }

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

    private static ComboBox GetComboBox(double width, EventHandler dropdownopened, EventHandler dropdownclosed)
    {
        // Both bindings passed here are empty. Width, template and drop-down handlers are set
        // afterwards.
        var comboBox = ComboBoxMenu.GetGridComboBox(new Binding(), new Binding());
        comboBox.Width = width;
        comboBox.ItemTemplate = GetDataTemplateForPortInfo();
        comboBox.DropDownOpened += dropdownopened;
        comboBox.DropDownClosed += dropdownclosed;
        // Editable, so a port can be typed that is not in the list. Check falls back to Text for
        // that case.
        comboBox.IsEditable = true;
        comboBox.IsSynchronizedWithCurrentItem = true;
        return comboBox;
    }

    /// <summary>
    /// Same as GetComboBox, but it selects by DeviceName and hides ports whose SerialInterface is
    /// NONE. The filter casts every item to IPortInfo, so items of any other type would throw.
    /// </summary>
    private static ComboBox GetComboBoxSerialDevice(double width, EventHandler dropdownopened, EventHandler dropdownclosed)
    {
        var comboBox = ComboBoxMenu.GetGridComboBox(new Binding(), new Binding());
        comboBox.Width = width;
        comboBox.ItemTemplate = GetDataTemplateForPortInfo();
        comboBox.DropDownOpened += dropdownopened;
        comboBox.DropDownClosed += dropdownclosed;
        comboBox.IsEditable = true;
        comboBox.IsSynchronizedWithCurrentItem = true;
        comboBox.SelectedValuePath = nameof(IPortInfo.DeviceName);
        // The filter is set on the Items view, so it also applies to items added later.
        comboBox.Items.Filter = p => ((IPortInfo)p).SerialInterface != SerialInterface.NONE;
        return comboBox;
    }

    /// <summary>
    /// Builds the item template in code: a StackPanel holding one TextBlock bound one way to
    /// DeviceName.
    /// </summary>
    private static DataTemplate GetDataTemplateForPortInfo()
    {
        var textBlock = new FrameworkElementFactory(typeof(TextBlock));
        textBlock.SetBinding(TextBlock.TextProperty, new Binding(nameof(IPortInfo.DeviceName))
        {
            Mode = BindingMode.OneWay
        });

        var stackPanel = new FrameworkElementFactory(typeof(StackPanel));
        stackPanel.AppendChild(textBlock);

        var datatemplate = new DataTemplate(typeof(IPortInfo))
        {
            VisualTree = stackPanel
        };
        return datatemplate;
    }

    private void RequestToUpdateConnection()
    {
        ShowSimpleVerifyConfigurationResultView(plvcViewModel, CommandUpdateConnection!.CommandName);
    }

    /// <summary>
    /// Re-reads the port selection and, only when it differs from PortNameNew (case-insensitive, so
    /// "COM3" and "Com3" count as equal), writes the new port into the device configuration. Serial
    /// devices return after requesting a connection update. For any non-serial device whose text
    /// differs, the else-if branch returns after applying the change. The network and blank-port
    /// handling below therefore runs only when the text matches PortNameNew.
    /// </summary>
    private void Check()
    {
        // Prefers the DeviceName of the selected IPortInfo and falls back to the typed text, so a
        // port entered by hand in the editable combo box still counts. Empty text becomes
        // string.Empty rather than null, so the IsBlank and string.Equals checks below always get
        // a string.
        var value = (ComboBoxPortName.SelectedItem as IPortInfo)?.DeviceName ?? ComboBoxPortName.Text ?? string.Empty;

        // The port name can be typed only for serial connections, and the IP address only for
        // non-serial ones. Baud rate is locked only for NETWORK, so it stays editable for CAN and
        // UDP as well as SERIAL.
        ComboBoxPortName.IsReadOnly = ComboBoxConnectionType.SelectedValue != ConnectionType.SERIAL;
        // The shared read-only flags are cleared to null before the local combo boxes are set, so
        // these assignments decide the state for this tab.
        PlvcViewModelCommand.ComboBoxIpAddressIsReadOnly.Value = null;
        ComboBoxIpAddress.IsReadOnly = ComboBoxConnectionType.SelectedValue == ConnectionType.SERIAL;
        PlvcViewModelCommand.ComboBoxBaudRateIsReadOnly.Value = null;
        ComboBoxBaudRate.IsReadOnly = ComboBoxConnectionType.SelectedValue == ConnectionType.NETWORK;

        // Wird durchgeführt, wenn ein anderer COM-Port ausgewählt wird.
        // Die MessageBox wird nur angezeigt, wenn die Connection gegen ein serielles Device besteht.
        if (plvcDeviceSelected is PlvcDeviceSerial)
        {
            if (value.IsBlank() == false)
            {
                // Hier wird wirklich das Konfigurationsmanagement geprüft, weil die COM-Port-Änderung verarbeitet
                // werden muss.
                if (plvcViewModel.MenuTabPlvc.ConfigurationManager.IsEnabled)
                {
                    // So wird verhindert:
                    // <code>
                    // Konfigurationsmanagement ist nicht aktiviert oder es kann kein Konfigurationseintrag für das Device gefunden werden wegen Changed.
                    // </code>
                    plvcViewModel.MenuTabPlvc.ConnectionsWithConfigurationManager.CheckConnections = false;
                }

                // With no previous port there is nothing to compare against, so the first port
                // seen for a serial device is not written to the configuration here.
                if (PortNameNew.IsBlank() == false)
                {
                    // Nicht nach COM3 -> Com3.
                    // Wird hier verglichen, damit die MessageBox nur dann angezeigt wird, wenn Änderungen an der
                    // Konfiguration durchgeführt werden müssen.
                    if (string.Equals(value, PortNameNew, StringComparison.CurrentCultureIgnoreCase) == false)
                    {
                        // PortNameNew is blanked before ConfigureIpAddressNewAndBaudRateNew runs
                        // and is set to the new value only afterwards. That helper therefore sees
                        // an empty port, not the old or the new one.
                        this.PortNameNew = string.Empty;
                        ConfigureIpAddressNewAndBaudRateNew();
                        PortNameNew = value;
                        // The configuration is changed first, and only then is the verify view
                        // shown. The view is shown from inside the device callback, so it runs
                        // only when ApplyToDevice invokes the action.
                        ApplyToDevice(p =>
                        {
                            p.Configuration.PortName = PortNameNew;
                            RequestToUpdateConnection();
                        });
                        // Returns so the network and blank-port handling below is not also run for
                        // a serial port change.
                        return;
                    }
                }
            }
        }
        // Wird durchgeführt, wenn über die TextBox geändert wird.
        // Fall: Media-Plvc
        // Fall: seriell nach Network -> COM4 -> 192.168.0.11
        // Nicht nach COM3 -> Com3.
        // Wird hier verglichen, damit die MessageBox nur dann angezeigt wird, wenn Änderungen an der Konfiguration
        // durchgeführt werden müssen.
        else if (string.Equals(value, PortNameNew, StringComparison.CurrentCultureIgnoreCase) == false)
        {
            // For non-serial devices the new value is stored before
            // ConfigureIpAddressNewAndBaudRateNew runs, the reverse of the serial branch above.
            this.PortNameNew = value;
            ConfigureIpAddressNewAndBaudRateNew();
            ApplyToDevice(p =>
            {
                p.Configuration.PortName = PortNameNew;
                RequestToUpdateConnection();
                // For this device type, clearing the port passivates configuration management for
                // the device and a filled port activates it again. This check reads PortName, not
                // PortNameNew.
                if (plvcDeviceSelected is PlvcDeviceNetworkBlendenbox)
                {
                    if (PortName.IsBlank())
                    {
                        plvcViewModel.MenuTabPlvc.ConfigurationManager.PassivateConfigurationManager(plvcDeviceSelected);
                    }
                    else
                    {
                        plvcViewModel.MenuTabPlvc.ConfigurationManager.ActivateConfigurationManager(plvcDeviceSelected);
                    }
                }
            });
            return;
        }

        // This is reached only when the value equals PortNameNew. For a network device it only
        // turns off the connection check while configuration management is enabled.
        if (plvcDeviceSelected is PlvcDeviceNetwork)
        {
            if (value.IsBlank() == false)
            {
                // Hier wird wirklich das Konfigurationsmanagement geprüft, weil die COM-Port-Änderung verarbeitet
                // werden muss.
                if (plvcViewModel.MenuTabPlvc.ConfigurationManager.IsEnabled)
                {
                    // So wird verhindert:
                    // <code>
                    // Konfigurationsmanagement ist nicht aktiviert oder es kann kein Konfigurationseintrag für das Device gefunden werden wegen Changed.
                    // </code>
                    plvcViewModel.MenuTabPlvc.ConnectionsWithConfigurationManager.CheckConnections = false;
                }
            }
        }
        // Nicht nach COM3 -> Com3.
        else
        {
            // A blank selection clears PortNameNew, so the block below can write an empty port
            // into the configuration.
            if (value.IsBlank())
            {
                this.PortNameNew = string.Empty;
            }

            // This runs only when no port is set. The empty name is applied, and with
            // configuration management enabled the port name is rebuilt from the network prefix.
            if (PortNameNew.IsBlank())
            {
                ApplyToDevice(p =>
                {
                    p.Configuration.PortName = PortNameNew;
                    if (plvcViewModel.MenuTabPlvc.ConfigurationManager.IsEnabled)
                    {
                        ConnectionsWithConfigurationManager.SetConfigurationPortName(p, plvcViewModel.ApplicationSetup.NETWORK_PREFIX);
                    }
                });

                if (plvcDeviceSelected is PlvcDeviceNetworkBlendenbox)
                {
                    plvcViewModel.MenuTabPlvc.ConfigurationManager.PassivateConfigurationManager(plvcDeviceSelected);
                }
            }
        }

        // Runs on every pass that reaches here, so a filled port keeps configuration management
        // active for this device type even if nothing changed.
        if (PortNameNew.IsFilled() && plvcDeviceSelected is PlvcDeviceNetworkBlendenbox)
        {
            plvcViewModel.MenuTabPlvc.ConfigurationManager.ActivateConfigurationManager(plvcDeviceSelected);
        }
    }
}
