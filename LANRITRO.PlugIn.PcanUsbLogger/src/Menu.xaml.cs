/*
 * Builds the menu tab for the PCAN-USB logger, with an adapter picker, a baud-rate picker, connect
 * and disconnect buttons, and reset and export buttons. Each picker's list is filled when its
 * drop-down opens, and closing it or changing the selection stores the chosen adapter handle or
 * baud rate in a property. Connect sends a command carrying GetParameter, which copies those two
 * properties into the parameter dictionary, so the values sent are those of the last picker event.
 * Reset and export send keys to the screen whose id Init sets from the device's process name.
 */
using MahApps.Metro.IconPacks;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.UI.Menu;
using LANRITRO.IO.Can.Peak.PcanUsb;
using System.Windows.Threading;
using LANRITRO.UI.ValueConverter;
using LANRITRO.UI;
using LANRITRO.Configuration;
using LANRITRO.Configuration.LocalizedData;
using static LANRITRO.UI.Key;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    /// <summary>
    /// Interaction Logik für Menu.xaml
    /// </summary>
    public partial class Menu : MenuTabBase
    {
        /// <summary>
        /// Handle of the selected adapter. It is 0 before any selection event and whenever the
        /// adapter picker has no selection.
        /// </summary>
        public byte DeviceHandle { get; private set; }
        /// <summary>
        /// Baud rate in the integer form produced by the converter. It is 0 until a picker event
        /// fires and -1 once an event finds no selection.
        /// </summary>
        public int BaudRate { get; private set; }

        public Menu()
        {
            InitializeComponent();

            Header = "Log PcanUsb";

            var grpDongle = new StackPanel();
            grpDongle.Children.Add(GetLabel(LocalizedStrings.Get(Config.Key.TextDongle)));
            // The open handler rebuilds the device list. The closed and selection handlers share
            // one body, so the handle is refreshed either way.
            grpDongle.Children.Add(GetComboBox((s, e) => InitComboBoxPCanUsbDevice(s as ComboBox),
                (s, e) =>
                {
                    var o = s as ComboBox;
                    if (o != null)
                    {
                        // The handle comes from the HardwareInfo stored in the selected item's
                        // Tag.
                        if (o.SelectedIndex >= 0)
                            DeviceHandle = ((o.SelectedItem as ComboBoxItem)?.Tag as HardwareInfo).Handle;
                        else DeviceHandle = 0;
                    }
                },
                (s, e) =>
                {
                    var o = s as ComboBox;
                    if (o != null)
                    {
                        if (o.SelectedIndex >= 0)
                            DeviceHandle = ((o.SelectedItem as ComboBoxItem)?.Tag as HardwareInfo).Handle;
                        else DeviceHandle = 0;
                    }
                }));
            MenuTabBase.AddGroup(this, content: grpDongle);

            var grpBaudrate = new StackPanel();
            grpBaudrate.Children.Add(GetLabel(LocalizedStrings.Get(Config.Key.TextBaudrate)));
            grpBaudrate.Children.Add(GetComboBox((s, e) => InitComboBoxPCanUsbDeviceBaudRate(s as ComboBox),
                (s, e) =>
                {
                    var o = s as ComboBox;
                    if (o != null)
                    {
                        // The item shows the rate as display text. ConvertBack turns it back into
                        // its integer form, which is printed and then parsed to set BaudRate.
                        if (o.SelectedIndex >= 0)
                            BaudRate = int.Parse(new IntegerBaudrateConverter().ConvertBack((o.SelectedItem as ComboBoxItem)?.Content, null, null, null).ToString());
                        else BaudRate = -1;
                    }
                },
                (s, e) =>
                {
                    var o = s as ComboBox;
                    if (o != null)
                    {
                        if (o.SelectedIndex >= 0)
                            BaudRate = int.Parse(new IntegerBaudrateConverter().ConvertBack((o.SelectedItem as ComboBoxItem)?.Content, null, null, null).ToString());
                        else BaudRate = -1;
                    }
                }));
            MenuTabBase.AddGroup(this, content: grpBaudrate);

            // Connect carries the adapter handle and baud rate, while disconnect sends no
            // parameters.
            MenuTabBase.AddGroupForConnectDisconnect(this, null, (s, e) => OnCommandEvent(Command.Connect, GetParameter()), (s, e) => OnCommandEvent(Command.DeConnect));

            // Reset and export go out as logger keys rather than commands, and carry no
            // parameters.
            MenuTabBase.AddGroup(this, content: new object[]{
                MenuTabBase.GetButton(LocalizedStrings.Get(Config.Key.TextReset), PackIconModernKind.Reset, (s, e) => OnCommandEvent(Key.LoggerCanReset), null, null, CanExecuteResetProperty.Name),
                MenuTabBase.GetButton(LocalizedStrings.Get(Config.Key.TextExport), PackIconMaterialKind.FileExport, (s, e) => OnCommandEvent(Key.LoggerCanExport), null, null, CanExecuteExportProperty.Name)
            });
        }

        /// <summary>
        /// The tab's commands are for the plug-in's screen, which the tools list opens under the
        /// plug-in's Guid, the tab's device.
        /// </summary>
        public override bool Init(object o)
        {
            // With no device, IdUserInterface is set to null before the base initialisation runs.
            IdUserInterface = IODevice?.ProcessName;
            return base.Init(o);
        }

        private Label GetLabel(string content) => new Label
        {
            Content = content,
            HorizontalAlignment = HorizontalAlignment.Center,
            HorizontalContentAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center,
            Margin = new Thickness(2),
        };

        /// <summary>
        /// A null handler is skipped, so callers may leave out any of the three events.
        /// </summary>
        private ComboBox GetComboBox(EventHandler dropdownopened, EventHandler dropdownclosed, SelectionChangedEventHandler selectionchanged)
        {
            var ret = new ComboBox
            {
                Width = 200,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Margin = new Thickness(2),
            };
            if (dropdownopened != null) ret.DropDownOpened += dropdownopened;
            if (dropdownclosed != null) ret.DropDownClosed += dropdownclosed;
            if (selectionchanged != null) ret.SelectionChanged += selectionchanged;
            return ret;
        }

        /// <summary>
        /// Adds the current adapter handle and baud rate to the base parameters, overwriting
        /// entries with the same keys. The values are those of the last selection event. They go
        /// with the Connect command to the logger's screen.
        /// </summary>
        protected override Dictionary<string, object> GetParameter()
        {
            // A null from the base yields a new dictionary, so both keys are present in every
            // result.
            var ret = base.GetParameter() ?? new Dictionary<string, object>();
            ret[LANRITRO.Base.Key.DeviceHandle] = DeviceHandle;
            ret[LANRITRO.Base.Key.BaudRate] = BaudRate;
            return ret;
        }

    }
}
