/*
 * A WPF user control for adding a device by hand: the user picks a device type, then a hardware
 * driver, then a connection, a baud rate and, for CAN, a device index. The choice is reported as
 * one comma-separated text message. Picking a device type looks up its catalogue name in
 * PlvcBase.DeviceTypes to decide between CAN and serial hardware lists. Picking a hardware fills
 * the connection, baud rate and index lists and sets which of them are enabled. Init must run
 * before Okay, because Okay fills any missing choice with a default, and that needs the filled
 * lists. Okay and Cancel both raise NewDeviceRequested with the finished text.
 */
using LANRITRO.Base;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.UI.Devices.Plvc.Base;

namespace LANRITRO.UI.ConnectionWizard
{
    /// <summary>
    /// Interaction logic for ConnectionWizardManual.xaml
    /// </summary>
    public partial class ConnectionWizardManual : BaseUserInterfaceSimple, Interfaces.INewDeviceRequestedEventPublisher
    {
        /// <summary>
        /// Raised once per Okay or Cancel click through SendMessageText; with no subscriber the
        /// null-conditional call does nothing and the message is dropped.
        /// </summary>
        public event EventHandler NewDeviceRequested;

        #region DependencyProperties

        /// <summary>
        /// Used as the owner type when the list properties below are registered. Static
        /// initializers in one file run in textual order, so this field must stay above those
        /// registrations; if it did not, their owner type would still be null when Register ran,
        /// and Register would throw.
        /// </summary>
        private static readonly Type thisType = typeof(ConnectionWizardManual);

        /// <summary>
        /// Holds the selected entry of DeviceTypes, which is a display name string. FromCan and
        /// ButtonOkayClick cast it to string and match it against catalogue display names.
        /// </summary>
        public object DeviceType { get => GetValue(DeviceTypeProperty); set => SetValue(DeviceTypeProperty, value); }
        public static readonly DependencyProperty DeviceTypeProperty =
        DependencyProperty.Register("DeviceType", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnDeviceTypeChanged));
        /// <summary>
        /// Runs on every change of DeviceType, including a change back to null. A null value makes
        /// FromCan return false, so the serial hardware list is offered and Okay is disabled.
        /// </summary>
        public static void OnDeviceTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The hardware offered follows the device type; Okay is enabled once a type is chosen.
            var wizard = (ConnectionWizardManual)d;
            // The whole hardware list is replaced. For example, a CANIO type gives the nine CAN
            // drivers, and any other type gives only DriverType.Serial.
            wizard.Hardwares = wizard.FromCan(e.NewValue) ? wizard.GetHardwareCan() : wizard.GetHardwareSerial();
            // Set to true whatever the new value is, so the hardware box stays enabled even after
            // the type is cleared.
            wizard.HardwareSelectionIsEnabled = true;
            wizard.ButtonOkayIsEnabled = e.NewValue is not null;
        }

        /// <summary>
        /// The four sub device values only drive the matching DeviceTypeSubNVisibility in this
        /// class; each change callback recomputes all four slots.
        /// </summary>
        public object DeviceTypeSub0 { get => GetValue(DeviceTypeSub0Property); set => SetValue(DeviceTypeSub0Property, value); }
        public static readonly DependencyProperty DeviceTypeSub0Property =
        DependencyProperty.Register("DeviceTypeSub0", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnDeviceTypeSub0Changed));
        private static void OnDeviceTypeSub0Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ConnectionWizardManual)d).OnDeviceTypeSub_xxx_Changed();
        }

        public object DeviceTypeSub1 { get => GetValue(DeviceTypeSub1Property); set => SetValue(DeviceTypeSub1Property, value); }
        public static readonly DependencyProperty DeviceTypeSub1Property =
        DependencyProperty.Register("DeviceTypeSub1", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnDeviceTypeSub1Changed));
        private static void OnDeviceTypeSub1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ConnectionWizardManual)d).OnDeviceTypeSub_xxx_Changed();
        }

        public object DeviceTypeSub2 { get => GetValue(DeviceTypeSub2Property); set => SetValue(DeviceTypeSub2Property, value); }
        public static readonly DependencyProperty DeviceTypeSub2Property =
        DependencyProperty.Register("DeviceTypeSub2", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnDeviceTypeSub2Changed));
        private static void OnDeviceTypeSub2Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ConnectionWizardManual)d).OnDeviceTypeSub_xxx_Changed();
        }

        public object DeviceTypeSub3 { get => GetValue(DeviceTypeSub3Property); set => SetValue(DeviceTypeSub3Property, value); }
        public static readonly DependencyProperty DeviceTypeSub3Property =
        DependencyProperty.Register("DeviceTypeSub3", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnDeviceTypeSub3Changed));
        private static void OnDeviceTypeSub3Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ConnectionWizardManual)d).OnDeviceTypeSub_xxx_Changed();
        }

        public bool AnalogInput_24_31_IsPresent { get => (bool)GetValue(AnalogInput_24_31_IsPresentProperty); set => SetValue(AnalogInput_24_31_IsPresentProperty, value); }
        public static readonly DependencyProperty AnalogInput_24_31_IsPresentProperty =
        DependencyProperty.Register("AnalogInput_24_31_IsPresent", typeof(bool), typeof(ConnectionWizardManual), new PropertyMetadata(OnAnalogInput_24_31_IsPresentChanged));
        private static void OnAnalogInput_24_31_IsPresentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public bool AnalogInput_32_39_IsPresent { get => (bool)GetValue(AnalogInput_32_39_IsPresentProperty); set => SetValue(AnalogInput_32_39_IsPresentProperty, value); }
        public static readonly DependencyProperty AnalogInput_32_39_IsPresentProperty =
        DependencyProperty.Register("AnalogInput_32_39_IsPresent", typeof(bool), typeof(ConnectionWizardManual), new PropertyMetadata(OnAnalogInput_32_39_IsPresentChanged));
        private static void OnAnalogInput_32_39_IsPresentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shared by the four sub device callbacks. Each slot is shown when its value is non-null
        /// and collapsed when it is null, so clearing one slot hides only that slot.
        /// </summary>
        private void OnDeviceTypeSub_xxx_Changed()
        {
            if (DeviceTypeSub0 is null)
            {
                DeviceTypeSub0Visibility = Visibility.Collapsed;
            }
            else
            {
                DeviceTypeSub0Visibility = Visibility.Visible;
            }

            if (DeviceTypeSub1 is null)
            {
                DeviceTypeSub1Visibility = Visibility.Collapsed;
            }
            else
            {
                DeviceTypeSub1Visibility = Visibility.Visible;
            }

            if (DeviceTypeSub2 is null)
            {
                DeviceTypeSub2Visibility = Visibility.Collapsed;
            }
            else
            {
                DeviceTypeSub2Visibility = Visibility.Visible;
            }

            if (DeviceTypeSub3 is null)
            {
                DeviceTypeSub3Visibility = Visibility.Collapsed;
            }
            else
            {
                DeviceTypeSub3Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Defaults to Collapsed, so every sub device slot is hidden until its DeviceTypeSubN value
        /// is set.
        /// </summary>
        public Visibility DeviceTypeSub0Visibility { get => (Visibility)GetValue(DeviceTypeSub0VisibilityProperty); set => SetValue(DeviceTypeSub0VisibilityProperty, value); }
        public static readonly DependencyProperty DeviceTypeSub0VisibilityProperty =
        DependencyProperty.Register("DeviceTypeSub0Visibility", typeof(Visibility), typeof(ConnectionWizardManual), new PropertyMetadata(Visibility.Collapsed, OnDeviceTypeSub0VisibilityChanged));
        private static void OnDeviceTypeSub0VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Visibility DeviceTypeSub1Visibility { get => (Visibility)GetValue(DeviceTypeSub1VisibilityProperty); set => SetValue(DeviceTypeSub1VisibilityProperty, value); }
        public static readonly DependencyProperty DeviceTypeSub1VisibilityProperty =
        DependencyProperty.Register("DeviceTypeSub1Visibility", typeof(Visibility), typeof(ConnectionWizardManual), new PropertyMetadata(Visibility.Collapsed, OnDeviceTypeSub1VisibilityChanged));
        private static void OnDeviceTypeSub1VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Visibility DeviceTypeSub2Visibility { get => (Visibility)GetValue(DeviceTypeSub2VisibilityProperty); set => SetValue(DeviceTypeSub2VisibilityProperty, value); }
        public static readonly DependencyProperty DeviceTypeSub2VisibilityProperty =
        DependencyProperty.Register("DeviceTypeSub2Visibility", typeof(Visibility), typeof(ConnectionWizardManual), new PropertyMetadata(Visibility.Collapsed, OnDeviceTypeSub2VisibilityChanged));
        private static void OnDeviceTypeSub2VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Visibility DeviceTypeSub3Visibility { get => (Visibility)GetValue(DeviceTypeSub3VisibilityProperty); set => SetValue(DeviceTypeSub3VisibilityProperty, value); }
        public static readonly DependencyProperty DeviceTypeSub3VisibilityProperty =
        DependencyProperty.Register("DeviceTypeSub3Visibility", typeof(Visibility), typeof(ConnectionWizardManual), new PropertyMetadata(Visibility.Collapsed, OnDeviceTypeSub3VisibilityChanged));
        private static void OnDeviceTypeSub3VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Visibility IpAddressVisibility { get => (Visibility)GetValue(IpAddressVisibilityProperty); set => SetValue(IpAddressVisibilityProperty, value); }
        public static readonly DependencyProperty IpAddressVisibilityProperty =
        DependencyProperty.Register("IpAddressVisibility", typeof(Visibility), typeof(ConnectionWizardManual), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// For CAN this holds a LinkType value chosen from the list or a name string set as a
        /// default; for serial it holds the Plvc485 text. Either way, the message uses its text
        /// form.
        /// </summary>
        public object ConnectionType { get => GetValue(ConnectionTypeProperty); set => SetValue(ConnectionTypeProperty, value); }
        public static readonly DependencyProperty ConnectionTypeProperty =
        DependencyProperty.Register("ConnectionType", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnConnectionTypeChanged));
        public static void OnConnectionTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public string IpAddress { get => (string)GetValue(IpAddressProperty); set => SetValue(IpAddressProperty, value); }
        public static readonly DependencyProperty IpAddressProperty =
        DependencyProperty.Register("IpAddress", typeof(string), typeof(ConnectionWizardManual), new PropertyMetadata(""));

        /// <summary>
        /// Holds a DriverType value. ButtonOkayClick casts it to DriverType, so it must be null or
        /// one of the entries from GetHardwareSerial or GetHardwareCan.
        /// </summary>
        public object Hardware { get => GetValue(HardwareProperty); set => SetValue(HardwareProperty, value); }
        public static readonly DependencyProperty HardwareProperty =
        DependencyProperty.Register("Hardware", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnHardwareChanged));
        public static void OnHardwareChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Connections, baud rates and device indices follow the hardware: serial or CAN.
            var wizard = (ConnectionWizardManual)d;
            // This is a pattern match on the boxed enum value, so both null and every CAN driver
            // count as not serial.
            bool serial = e.NewValue is DriverType.Serial;
            // The three lists are always replaced together, so after any hardware change they all
            // belong to the same bus type.
            wizard.ConnectionTypes = serial ? wizard.GetConnectionsPlvc() : wizard.GetConnectionsCanNode();
            wizard.Baudrates = serial ? wizard.GetBaudratesSerial() : wizard.GetBaudratesCan();
            wizard.DeviceIndices = serial ? wizard.GetDeviceIndicesSerial() : wizard.GetDeviceIndicesCan();
            // Connection and baud rate boxes are enabled as soon as any hardware is chosen, and
            // disabled again when it is cleared.
            wizard.ConnectionTypeSelectionIsEnabled = wizard.BaudrateSelectionIsEnabled = e.NewValue is not null;
            // Only CAN gets an index box; for serial the index list is empty and the box stays
            // disabled.
            wizard.DeviceIndexSelectionIsEnabled = e.NewValue is not null && !serial;
        }

        public object BaudRate { get => GetValue(BaudRateProperty); set => SetValue(BaudRateProperty, value); }
        public static readonly DependencyProperty BaudRateProperty =
        DependencyProperty.Register("BaudRate", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnBaudRateChanged));
        public static void OnBaudRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Holds one of the integers 0 to 7 from GetDeviceIndicesCan; it is written into the
        /// message only for CAN hardware.
        /// </summary>
        public object DeviceIndex { get => GetValue(DeviceIndexProperty); set => SetValue(DeviceIndexProperty, value); }
        public static readonly DependencyProperty DeviceIndexProperty =
        DependencyProperty.Register("DeviceIndex", typeof(object), typeof(ConnectionWizardManual), new PropertyMetadata(OnDeviceIndexChanged));
        public static void OnDeviceIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// the list of device types to select
        /// </summary>
        public IEnumerable<object> DeviceTypes { get => (IEnumerable<object>)GetValue(DeviceTypesProperty); set => SetValue(DeviceTypesProperty, value); }
        /// <summary>
        /// The list bound for the device type choice; Init fills it from the catalogue, and
        /// ButtonOkayClick tests it for null to decide whether a default hardware can be chosen.
        /// </summary>
        public static readonly DependencyProperty DeviceTypesProperty =
        DependencyProperty.Register("DeviceTypes", typeof(IEnumerable<object>), thisType, new PropertyMetadata(OnDeviceTypesChanged));
        private static void OnDeviceTypesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// the list of device types for SubDevice0 to select
        /// </summary>
        public IEnumerable<object> DeviceTypesSub0 { get => (IEnumerable<object>)GetValue(DeviceTypesSub0Property); set => SetValue(DeviceTypesSub0Property, value); }
        public static readonly DependencyProperty DeviceTypesSub0Property =
        DependencyProperty.Register("DeviceTypesSub0", typeof(IEnumerable<object>), thisType, new PropertyMetadata(OnDeviceTypesSub0Changed));
        private static void OnDeviceTypesSub0Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// the list of device types for SubDevice1 to select
        /// </summary>
        public IEnumerable<object> DeviceTypesSub1 { get => (IEnumerable<object>)GetValue(DeviceTypesSub1Property); set => SetValue(DeviceTypesSub1Property, value); }
        public static readonly DependencyProperty DeviceTypesSub1Property =
        DependencyProperty.Register("DeviceTypesSub1", typeof(IEnumerable<object>), thisType, new PropertyMetadata(OnDeviceTypesSub1Changed));
        private static void OnDeviceTypesSub1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// the list of device types for SubDevice2 to select
        /// </summary>
        public IEnumerable<object> DeviceTypesSub2 { get => (IEnumerable<object>)GetValue(DeviceTypesSub2Property); set => SetValue(DeviceTypesSub2Property, value); }
        public static readonly DependencyProperty DeviceTypesSub2Property =
        DependencyProperty.Register("DeviceTypesSub2", typeof(IEnumerable<object>), thisType, new PropertyMetadata(OnDeviceTypesSub2Changed));
        private static void OnDeviceTypesSub2Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// the list of device types for SubDevice3 to select
        /// </summary>
        public IEnumerable<object> DeviceTypesSub3 { get => (IEnumerable<object>)GetValue(DeviceTypesSub3Property); set => SetValue(DeviceTypesSub3Property, value); }
        public static readonly DependencyProperty DeviceTypesSub3Property =
        DependencyProperty.Register("DeviceTypesSub3", typeof(IEnumerable<object>), thisType, new PropertyMetadata(OnDeviceTypesSub3Changed));
        private static void OnDeviceTypesSub3Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// the list of connection types to select
        /// </summary>
        public IEnumerable<object> ConnectionTypes { get => (IEnumerable<object>)GetValue(ConnectionTypesProperty); set => SetValue(ConnectionTypesProperty, value); }
        /// <summary>
        /// These four lists have no default and no callback; they stay null until
        /// OnDeviceTypeChanged or OnHardwareChanged fills them.
        /// </summary>
        public static readonly DependencyProperty ConnectionTypesProperty =
        DependencyProperty.Register("ConnectionTypes", typeof(IEnumerable<object>), thisType);
        /// <summary>
        /// the list of hardware types to select
        /// </summary>
        public IEnumerable<object> Hardwares { get => (IEnumerable<object>)GetValue(HardwaresProperty); set => SetValue(HardwaresProperty, value); }
        public static readonly DependencyProperty HardwaresProperty =
        DependencyProperty.Register("Hardwares", typeof(IEnumerable<object>), thisType);
        /// <summary>
        /// the list of baudrate to select
        /// </summary>
        public IEnumerable<object> Baudrates { get => (IEnumerable<object>)GetValue(BaudratesProperty); set => SetValue(BaudratesProperty, value); }
        public static readonly DependencyProperty BaudratesProperty =
        DependencyProperty.Register("Baudrates", typeof(IEnumerable<object>), thisType);
        /// <summary>
        /// the list of CanDeviceIndex to select
        /// </summary>
        public IEnumerable<object> DeviceIndices { get => (IEnumerable<object>)GetValue(DeviceIndicesProperty); set => SetValue(DeviceIndicesProperty, value); }
        public static readonly DependencyProperty DeviceIndicesProperty =
        DependencyProperty.Register("DeviceIndices", typeof(IEnumerable<object>), thisType);

        /// <summary>
        /// The enable flags start as false and are only switched by the DeviceType and Hardware
        /// change callbacks.
        /// </summary>
        public bool ConnectionTypeSelectionIsEnabled { get => (bool)GetValue(ConnectionTypeSelectionIsEnabledProperty); set => SetValue(ConnectionTypeSelectionIsEnabledProperty, value); }
        public static readonly DependencyProperty ConnectionTypeSelectionIsEnabledProperty =
        DependencyProperty.Register("ConnectionTypeSelectionIsEnabled", typeof(bool), typeof(ConnectionWizardManual));

        public bool HardwareSelectionIsEnabled { get => (bool)GetValue(HardwareSelectionIsEnabledProperty); set => SetValue(HardwareSelectionIsEnabledProperty, value); }
        public static readonly DependencyProperty HardwareSelectionIsEnabledProperty =
        DependencyProperty.Register("HardwareSelectionIsEnabled", typeof(bool), typeof(ConnectionWizardManual));

        public bool BaudrateSelectionIsEnabled { get => (bool)GetValue(BaudrateSelectionIsEnabledProperty); set => SetValue(BaudrateSelectionIsEnabledProperty, value); }
        public static readonly DependencyProperty BaudrateSelectionIsEnabledProperty =
        DependencyProperty.Register("BaudrateSelectionIsEnabled", typeof(bool), typeof(ConnectionWizardManual));

        public bool DeviceIndexSelectionIsEnabled { get => (bool)GetValue(DeviceIndexSelectionIsEnabledProperty); set => SetValue(DeviceIndexSelectionIsEnabledProperty, value); }
        public static readonly DependencyProperty DeviceIndexSelectionIsEnabledProperty =
        DependencyProperty.Register("DeviceIndexSelectionIsEnabled", typeof(bool), typeof(ConnectionWizardManual));

        /// <summary>
        /// Only OnDeviceTypeChanged changes this flag: it turns true when a type is chosen and
        /// false when the type is cleared.
        /// </summary>
        public bool ButtonOkayIsEnabled { get => (bool)GetValue(ButtonOkayIsEnabledProperty); set => SetValue(ButtonOkayIsEnabledProperty, value); }
        public static readonly DependencyProperty ButtonOkayIsEnabledProperty =
        DependencyProperty.Register("ButtonOkayIsEnabled", typeof(bool), typeof(ConnectionWizardManual), new PropertyMetadata(false));

        public string TextCancel { get => (string)GetValue(TextCancelProperty); set => SetValue(TextCancelProperty, value); }
        public static readonly DependencyProperty TextCancelProperty =
        DependencyProperty.Register("TextCancel", typeof(string), typeof(ConnectionWizardManual), new PropertyMetadata(OnTextCancelChanged));
        private static void OnTextCancelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Its text is written into the textok field of the Okay message; TextCancel is not part of
        /// the cancel message.
        /// </summary>
        public string TextOkay { get => (string)GetValue(TextOkayProperty); set => SetValue(TextOkayProperty, value); }
        public static readonly DependencyProperty TextOkayProperty =
        DependencyProperty.Register("TextOkay", typeof(string), typeof(ConnectionWizardManual), new PropertyMetadata(OnTextOkayChanged));
        private static void OnTextOkayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The prefix of both outgoing messages; a comma after it separates it from the command
        /// word. The setter is private, and nothing in this class changes the value.
        /// </summary>
        public string ProjectId { get;  private set; } = "plvc_moduleGroup=UID001&plvc_oid=001&plvc_mode=new&plvc_object=plvc";

#endregion

        public ConnectionWizardManual()
        {
            // Loads the XAML part of the control; the selection lists are still null at this
            // point.
            InitializeComponent();
        }

        /// <summary>
        /// The argument is ignored and the result is always true. Calling Init is what makes
        /// DeviceTypes non-null, which ButtonOkayClick needs before it can pick a default hardware.
        /// </summary>
        public override bool Init(object o)
        {
            DeviceTypes = GetDeviceTypes();
            return true;
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        /// <summary>
        /// Casts DeviceType to int and chooses the group for slot 0. For example, value 11 or 12
        /// gives the IO4/4 names, and value 13 gives the IO8/4 names.
        /// </summary>
        private IEnumerable<object> GetPlvcDeviceTypesSub0()
        {
            if ((int)DeviceType is 11 or 12)
                return GetPlvcDeviceTypesNames("IO4/4");
            return GetPlvcDeviceTypesNames("IO8/4");
        }

        private IEnumerable<object> GetPlvcDeviceTypesSub1()
        {
            // Slot 1 gets IO4/4 for 11 or 13. Across the four slots, 11 gives IO4/4 everywhere,
            // while 12 to 15 give IO4/4 to slot 0 to 3 respectively.
            if ((int)DeviceType is 11 or 13)
                return GetPlvcDeviceTypesNames("IO4/4");
            return GetPlvcDeviceTypesNames("IO8/4");
        }

        private IEnumerable<object> GetPlvcDeviceTypesSub2()
        {
            if ((int)DeviceType is 11 or 14)
                return GetPlvcDeviceTypesNames("IO4/4");
            return GetPlvcDeviceTypesNames("IO8/4");
        }

        private IEnumerable<object> GetPlvcDeviceTypesSub3()
        {
            if ((int)DeviceType is 11 or 15)
                return GetPlvcDeviceTypesNames("IO4/4");
            return GetPlvcDeviceTypesNames("IO8/4");
        }

        private IEnumerable<object> GetPlvcDeviceTypesNames(string group)
        {
            // Every call builds a new list from the catalogue, so callers may change the result
            // without affecting other lists.
            var deviceTypes = GetPlvcDeviceTypes();
            // Display names of the entries whose Group equals group, kept in catalogue order.
            var t = deviceTypes.Get().Where(p => p.Group == group).Select(p => p.DisplayName).ToList();
            // The text of the empty slot (the value 0 of an extension group, "No Ext1") is always
            // appended last, so every sub list offers it even when the group has no match.
            t.Add(deviceTypes.GetByGroupAndValue(LANRITRO.Devices.Plvc.Parameters.DeviceTypes.GroupIdExtension1, 0)?.DisplayName);
            return t;
        }

        private IEnumerable<object> GetDeviceTypes()
        {
            // Yields the display name of each entry, which is what ButtonOkayClick matches against.
            return GetPlvcDeviceTypes().Get().Select(p => p.DisplayName);
        }

        /// <summary>
        /// Connection choices for CAN hardware as LinkType values. The list is the same for every
        /// CAN driver, so it does not follow which driver was picked.
        /// </summary>
        private IEnumerable<object> GetConnectionsCanNode()
        {
            return new List<object> { LinkType.CanNodeUsbWeinzierl, LinkType.CanNodePeak, LinkType.CanNodeIxxatUsbToCan, LinkType.CanNodeKvaser, LinkType.CanNodeKvaserLeaf, LinkType.CanNodeSystec, LinkType.CanNodePcan, LinkType.CanNodeTinyCanUsb, LinkType.CanNodeWindowsRegistryClient };
        }

        /// <summary>
        /// A List&lt;string&gt; is returned as IEnumerable&lt;object&gt; through covariance. Its
        /// single entry is the text of LinkType.Plvc485, so the serial default connection is always
        /// that text.
        /// </summary>
        private IEnumerable<object> GetConnectionsPlvc()
        {
            return new List<string> { LinkType.Plvc485.ToString() };
        }

        private IEnumerable<object> GetBaudratesSerial()
        {
            // Highest rate first, because ButtonOkayClick takes the first entry as the serial
            // default: 115200.
            return new List<object> { 115200, 57600, 38400, 19200, 9600 };
        }

        private IEnumerable<object> GetBaudratesCan()
        {
            // The CAN rates are boxed ints; ButtonOkayClick unboxes them with (int) and picks 1000
            // by value, not by position.
            return new List<object> { 1000, 500, 250, 125 };
        }

        private IEnumerable<object> GetDeviceIndicesCan()
        {
            // Eight boxed indices, 0 through 7. The first, 0, is the CAN default in
            // ButtonOkayClick.
            return Enumerable.Range(0, 8).Cast<object>().ToList();
        }

        private IEnumerable<object> GetDeviceIndicesSerial()
        {
            // Empty, because serial connections carry no device index.
            return new List<object>();
        }

        private IEnumerable<object> GetHardwareSerial()
        {
            // A single entry, so OnHardwareChanged can only ever see DriverType.Serial as the
            // serial choice.
            return new List<object> { DriverType.Serial};
        }

        private IEnumerable<object> GetHardwareCan()
        {
            // Any entry here falls into the default branch of ButtonOkayClick's switch and is
            // reported as hardware=can.
            return new List<object> { DriverType.Weinzierl, DriverType.Vector, DriverType.Peak, DriverType.IxxatUsbToCan, DriverType.Kvaser, DriverType.Systec, DriverType.Pcan, DriverType.TinyCanUsb, DriverType.SysOnChipCan };
        }

        private DeviceTypes GetPlvcDeviceTypes()
        {
            // All device type lookups go through the PLVC catalogue, loaded once.
            PlvcBase.Init();
            return PlvcBase.DeviceTypes;
        }

        /// <summary>
        /// True for the device types that the catalogue addresses over CAN (CANopen SDO indices):
        /// the CANIO devices. The type is given by its display name.
        /// </summary>
        private bool FromCan(object deviceType)
        {
            // If no display name matches, or deviceType is null, name becomes null and the result
            // is false, so unknown types are treated as serial.
            string name = GetPlvcDeviceTypes().Get().FirstOrDefault(p => p.DisplayName == (string)deviceType)?.Name;
            // Only the two CANIO names count as CAN; every other catalogue entry leads to the
            // serial lists.
            return name == LANRITRO.Devices.Plvc.Parameters.DeviceType.Names.CANIO_14 || name == LANRITRO.Devices.Plvc.Parameters.DeviceType.Names.CANIO_NG;
        }

        /// <summary>
        /// Hands the message on to the program: NewDeviceRequested carries it (ObjectEventArgs),
        /// and UiManager passes it on as NewDeviceAdded.
        /// </summary>
        private void SendMessageText(string text)
        {
            // The event carries the whole comma-separated text as its object; the sender is this
            // control.
            NewDeviceRequested?.Invoke(this, new ObjectEventArgs(text));
        }

        protected void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // The cancel message is just the prefix and the command word, for example ProjectId
            // followed by ",newdevice_cancel", with no selection fields.
            SendMessageText(this.ProjectId + $",newdevice_cancel");
        }

        protected void ButtonOkayClick(object sender, RoutedEventArgs e)
        {
            // Starts as null so that the lookup below can leave it unset when nothing matches.
            int? d = null;
            // d stays null when DeviceType is null or no entry's display name equals it.
            d = GetPlvcDeviceTypes().Get().Where(p => p.DisplayName == (string)DeviceType).FirstOrDefault()?.Value;

            // Message layout is ProjectId, then "newdevice_ok", then comma-separated key=value
            // fields. An example is
            // "…,newdevice_ok,textok=OK,type=12,hardware=can,connection=CanNodePeak,baudrate=1000,deviceindex=0".
            // The type field is the entry's technical value. When no display name matched, type
            // falls back to the first entry whose Group is "IO4/4".
            string Message = this.ProjectId + $",newdevice_ok,textok={TextOkay},type={Convert.ToInt32(d ?? GetPlvcDeviceTypes().Get().Where(p => p.Group == "IO4/4").FirstOrDefault().Value)}";

            // This is reached when the user never picked a hardware. CANIO types default to
            // TinyCanUsb and all other types default to Serial; if Init was never called,
            // DeviceTypes is null and Hardware stays null.
            if (Hardware is null)
            {
                // Assigning Hardware here runs OnHardwareChanged, which fills ConnectionTypes,
                // Baudrates and DeviceIndices. The defaults below take First() from those lists,
                // so this assignment must come before them.
                Hardware = DeviceTypes is null ? null : FromCan(DeviceType) ? DriverType.TinyCanUsb : DriverType.Serial;
            }
            // When Hardware is still null, only the type field is sent; connection, baud rate and
            // index are left out.
            if (Hardware is not null)
            {
                switch ((DriverType)Hardware)
                {
                    case DriverType.Serial:
                        // Serial hardware is tagged "th". The default branch below reports every
                        // other driver as "can".
                        Message += $",hardware=th";
                        if (ConnectionType is null)
                        {
                            // The default is written back into ConnectionType as text, so the
                            // control shows the choice that was sent.
                            ConnectionType = ConnectionTypes.Select(p => p.ToString()).First();
                        }
                        if (ConnectionType is not null)
                        {
                            Message += $",connection={ConnectionType}";
                        }
                        if (BaudRate is null)
                        {
                            // For serial this writes back 115200, the first rate. A serial message
                            // then ends with ",hardware=th,connection=" followed by the Plvc485
                            // text and ",baudrate=115200".
                            BaudRate = Baudrates.First();
                        }
                        if (BaudRate is not null)
                        {
                            Message += $",baudrate={BaudRate}";
                        }
                        break;

                    default:
                        Message += $",hardware=can";
                        if (ConnectionType is null)
                        {
                            // For CAN the first list entry is CanNodeUsbWeinzierl, stored here as
                            // its text.
                            ConnectionType = ConnectionTypes.Select(p => p.ToString()).First();
                        }
                        if (ConnectionType is not null)
                        {
                            Message += $",connection={ConnectionType}";
                        }
                        if (BaudRate is null)
                        {
                            // Picked by value, so reordering GetBaudratesCan does not change the
                            // CAN default of 1000.
                            BaudRate = Baudrates.Where(p => (int)p == 1000).First();
                        }
                        if (BaudRate is not null)
                        {
                            Message += $",baudrate={BaudRate}";
                        }
                        if (DeviceIndex is null)
                        {
                            // The default index is 0, the first of 0 to 7. The defaults give a CAN
                            // message ending ",baudrate=1000,deviceindex=0".
                            DeviceIndex = DeviceIndices.First();
                        }
                        if (DeviceIndex is not null)
                        {
                            Message += $",deviceindex={DeviceIndex}";
                        }
                        break;
                }
            }
            // The message is sent in every case, even when the hardware fields were left out.
            SendMessageText(Message);
        }
    }
}
