using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Menu
{
    public partial class MenuTabPcanUsb : MenuTabBase
    {
        /// <summary>
        /// Fixed identifier for this tab's connection kind. It matches the DeviceType literal.
        /// </summary>
        readonly string connectionType = "PCAN-USB";

        /// <summary>
        /// Must precede the DependencyProperty fields. Static initializers run top to bottom, and a
        /// later declaration would still be null when Register uses it.
        /// </summary>
        static readonly Type thisType = typeof(MenuTabPcanUsb);

        public string ConnectionType
        {
            get { return connectionType; }
        }

        /// <summary>
        /// setting the device handle of a Peak-System device
        /// </summary>
        public byte DeviceHandle
        {
            // The unboxing cast works unset because a value-type property without metadata
            // defaults to default(byte), which is 0.
            get { return (byte)GetValue(DeviceHandleProperty); }
            set { SetValue(DeviceHandleProperty, value); }
        }
        /// <summary>
        /// The name is a literal string here, so it must be edited by hand if the property is
        /// renamed.
        /// </summary>
        public static readonly DependencyProperty DeviceHandleProperty =
            DependencyProperty.Register("DeviceHandle", typeof(byte), thisType);

        /// <summary>
        /// get the name of a PCAN-USB device
        /// </summary>
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), thisType);

        /// <summary>
        /// get the firmware version of a PCAN-USB device
        /// </summary>
        public string DeviceFirmwareVersion
        {
            get { return (string)GetValue(DeviceFirmwareVersionProperty); }
            set { SetValue(DeviceFirmwareVersionProperty, value); }
        }
        public static readonly DependencyProperty DeviceFirmwareVersionProperty =
            DependencyProperty.Register("DeviceFirmwareVersion", typeof(string), thisType);

        public string DeviceType
        {
            // A plain CLR property, not a dependency property. It raises no change notification,
            // which is fine while the value is constant.
            get { return "PCAN-USB"; }
        }


        public MenuTabPcanUsb()
        {
            InitializeComponent();
            InitComboBoxPCanUsbDevice(comboBoxDevice);
            InitComboBoxPCanUsbDeviceBaudRate(comboBoxBaudRate);
            InitComboBoxDeviceIndex(comboBoxDeviceIndex);
        }

        /// <summary>
        /// The adapter chosen, else the tab's.
        /// </summary>
        private byte SelectedDeviceHandle => (comboBoxDevice.SelectedItem as ComboBoxItem)?.Tag is LANRITRO.IO.Can.Peak.PcanUsb.HardwareInfo info ? info.Handle : DeviceHandle;

        /// <summary>
        /// Initialize GUI element and set given parameter
        /// </summary>
        /// <param name="o"> List of parameters, containing machine and category. </param>
        /// <returns> Operation success. </returns>
        public override bool Init(object o)
        {
            // Ignores o and always reports success. The tab's commands (connect, disconnect,
            // reset) are for the adapter's connection screen, which Button2 asks for.
            IdUserInterface = LANRITRO.UI.Key.ConnectionInfoCan + "_" + DeviceType;
            return true;
        }

        protected override Dictionary<string, object> GetParameter()
        {

            // Returns null, so the menu receives null rather than an empty dictionary from this
            // tab.
            return null;

        }

        /// <summary>
        /// Has the PLVCs on the adapter chosen scanned, at the baud rate chosen (bit/s).
        /// </summary>
        private void Button1_Click(object o, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.ScanForDevicesPlvcCan, new Dictionary<string, object>
            {
                { nameof(DeviceHandle), SelectedDeviceHandle },
                { "BaudRate", int.TryParse((comboBoxBaudRate.SelectedItem as ComboBoxItem)?.Content?.ToString().Split(' ')[0], out int baudRate) ? baudRate : (int?)null },
            });
        }

        /// <summary>
        /// Opens the screen of the adapter's connection.
        /// </summary>
        private void Button2_Click(object o, RoutedEventArgs __)
        {
            RequestUi(LANRITRO.UI.Key.ConnectionInfoCan, new KeyValuePair<string, object>("DeviceType", DeviceType));
        }

        private void Button3_Click(object o, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.Connect, SelectedDeviceHandle);
        }

        private void Button4_Click(object o, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.DeConnect, SelectedDeviceHandle);
        }

        private void Button5_Click(object o, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.ResetCommunication, SelectedDeviceHandle);
        }

        /// <summary>
        /// Looks for the adapters plugged in again.
        /// </summary>
        private void Button6_Click(object o, RoutedEventArgs __)
        {
            InitComboBoxPCanUsbDevice(comboBoxDevice);
            InitComboBoxDeviceIndex(comboBoxDeviceIndex);
        }

    }
}
