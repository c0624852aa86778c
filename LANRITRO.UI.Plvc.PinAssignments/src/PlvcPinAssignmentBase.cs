/*
 * Builds a WPF screen that shows and edits the parameters of one controller's pin assignments.
 * When the device model arrives, ProcessDeviceModelChanged keeps only the parameters of the set
 * PinAssignment (or all of them when it is null). ShowPinAssignments then fills a panel with a
 * device info field, a text list of pin descriptions and one group of editors per pin assignment.
 * When the parameters include AnaTyp, the info field is the analog-input variant: its chosen type
 * is written to the device, and the device's reported type is shown back in it. Display name and
 * remark edits go out as update events carrying the command, IdPlvc and PinAssignment.
 */
using LANRITRO.Base;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI;
using LANRITRO.UI.Interfaces;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    public partial class PlvcPinAssignmentBase : PlvcUserInterfaceBase
    {
        /// <summary>
        /// Owner type used by the static constructor when it registers the dependency properties.
        /// </summary>
        private static readonly Type thisType;
        public static readonly DependencyProperty DataGridVisibilityProperty;
        public static readonly DependencyProperty InfoFieldProperty;
        public static readonly DependencyProperty InfoFieldDeviceProperty;

        /// <summary>
        /// The one pin assignment of the group the screen shows, if given; the screen that opens
        /// it may set it.
        /// </summary>
        public string PinAssignment { get; set; }
        public Visibility DataGridVisibility
        {
            get => (Visibility)GetValue(DataGridVisibilityProperty);
            set => SetValue(DataGridVisibilityProperty, value);
        }

        public InfoField InfoField
        {
            get => (InfoField)GetValue(InfoFieldProperty);
            set => SetValue(InfoFieldProperty, value);
        }

        private static void OnInfoFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public UserControl InfoFieldDevice
        {
            get => (UserControl)GetValue(InfoFieldDeviceProperty);
            set => SetValue(InfoFieldDeviceProperty, value);
        }

        private static void OnInfoFieldDeviceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Reads and writes InfoField directly, so it is valid only once ShowPinAssignments has set
        /// InfoField.
        /// </summary>
        public double InfoFieldHeight
        {
            get { return InfoField.Height; }
            set { InfoField.Height = value; }
        }

        public double InfoFieldWidth
        {
            get { return InfoField.Width; }
            set { InfoField.Width = value; }
        }

        public override bool Init(object o)
        {
            return true;
        }

        /// <summary>
        /// A request for the same controller, group and pin assignment finds this screen open.
        /// </summary>
        public override Dictionary<string, object> GetParameterForComparison()
        {
            Dictionary<string, object> parameter = base.GetParameterForComparison();
            // The indexer overwrites any PinAssignment entry the base dictionary already holds.
            parameter[nameof(PinAssignment)] = PinAssignment;
            return parameter;
        }

        protected override void EventHandler_DeviceData_ValueChanged(object sender, EventArgs e)
        {
            // The base handling runs first; the info field is updated only for non-null AnaTyp
            // reports.
            base.EventHandler_DeviceData_ValueChanged(sender, e);
            // The analog input type the device reports shows in the info field.
            if (sender is DeviceDatum datum && datum.ParamName == PlvcParameter.AnaTyp.ToString() && datum.ValueComputed != null)
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // BeginInvoke queues this on the control's dispatcher. If the current info
                    // field is not the analog variant, nothing changes. A reported name with no
                    // matching type sets the selection to null.
                    if (InfoFieldDevice is InfoFieldAnalogInput info)
                        info.DeviceAnalogInputType = info.DeviceAnalogInputTypes?.OfType<DeviceAnalogInputType>().FirstOrDefault(t => t.Name == datum.ValueComputed.ToString());
                }));
        }

        /// <summary>
        /// The user renamed the pin assignment: the project keeps the name.
        /// </summary>
        protected void EventHandler_PinAssignment_DisplayNameChanged(object sender, EventArgs e)
        {
            // Senders without a display name are ignored.
            if (sender is IHasDisplayName named)
                PublishUpdate(Key.Command.UpdateDisplayNamePinAssignment, named.DisplayName);
        }

        protected void EventHandler_InfoField_RemarksChanged(object sender, EventArgs e)
        {
            if (sender is IHasDeviceRemarks remarks)
                PublishUpdate(Key.Command.UpdateDeviceRemarks, remarks.DeviceRemarks);
        }

        /// <summary>
        /// The analog input type chosen in the info field is written to the device.
        /// </summary>
        private void EventHandler_InfoField_ValueChanged(object sender, EventArgs e)
        {
            // Nothing is sent while no type is selected or no controller id is known. The value
            // sent is the type's Name, the same string the AnaTyp report is matched against.
            if (sender is InfoFieldAnalogInput info && info.DeviceAnalogInputType is DeviceAnalogInputType type && IdPlvc != null)
                PlvcManager.SetParameter(IdPlvc, PlvcParameter.AnaTyp.ToString(), type.Name);
        }

        private void PublishUpdate(string command, object value)
        {
            // The command string serves twice: as the value under Key.Command and as the key of
            // the new value. For example, UpdateDeviceRemarks maps to the remarks text.
            PublishUpdateEvent(this, new ObjectEventArgs(new Dictionary<string, object>
            {
                { LANRITRO.Base.Key.Command, command },
                { nameof(IdPlvc), IdPlvc },
                { nameof(PinAssignment), PinAssignment },
                { command, value },
            }));
        }

        /// <summary>
        /// Once the device's model is known (and whenever it changes) the screen shows an editor
        /// for each parameter of its group and pin assignment.
        /// </summary>
        protected override void ProcessDeviceModelChanged(List<DeviceParameter> parameters)
        {
            // A panel named PanelPinAssignments in the markup is reused. Without one, the screen's
            // whole Content is replaced by a scrollable StackPanel.
            Panel panel = FindName("PanelPinAssignments") as Panel;
            if (panel == null)
            {
                panel = new StackPanel();
                Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            }
            // Clearing first keeps repeated model changes from stacking duplicate editors.
            panel.Children.Clear();
            // A null PinAssignment keeps every parameter, so the screen then covers the whole
            // group.
            ShowPinAssignments(panel, parameters.Where(p => PinAssignment == null || p.PinAssignment == PinAssignment).ToList());
        }

        /// <summary>
        /// The info fields of the pin assignment, then one group of editors per pin assignment.
        /// </summary>
        protected virtual void ShowPinAssignments(Panel panel, List<DeviceParameter> parameters)
        {
            // Only descriptions whose pin assignment occurs among the parameters are kept.
            List<DeviceDescription> descriptions = GetDeviceDescriptions().Get().Where(d => parameters.Any(p => p.PinAssignment == d.PinAssignment)).ToList();
            string localCode = DeviceData.LocalCode;
            // This is the description of the screen's PinAssignment, or of the first parameter's
            // pin when none is set. It is null for an empty list or no match, which leaves the
            // info field's pin and name null.
            DeviceDescription first = descriptions.FirstOrDefault(d => d.PinAssignment == (PinAssignment ?? parameters.FirstOrDefault()?.PinAssignment));

            UserControl infoFieldDevice;
            // The analog variant is chosen whenever any parameter is AnaTyp.
            if (parameters.Any(p => p.ParamName == PlvcParameter.AnaTyp.ToString()))
            {
                var info = new InfoFieldAnalogInput { PinAssignment = first?.PinAssignment, DisplayName = first?.TryGetDisplayName(localCode), IsEnabledDisplayName = true, IsEnabledDeviceType = true, IsEnabledDeviceRemarks = true };
                // The selection is preset from the current AnaTyp datum and stays null when there
                // is none.
                info.DeviceAnalogInputType = info.DeviceAnalogInputTypes?.OfType<DeviceAnalogInputType>().FirstOrDefault(t => t.Name == DeviceData.Get(PlvcParameter.AnaTyp.ToString())?.ValueComputed?.ToString());
                // The handlers are attached after the preset, so presetting the type does not go
                // through EventHandler_InfoField_ValueChanged.
                info.ValueChanged += EventHandler_InfoField_ValueChanged;
                info.DisplayNameChanged += EventHandler_PinAssignment_DisplayNameChanged;
                info.RemarkChanged += EventHandler_InfoField_RemarksChanged;
                infoFieldDevice = info;
            }
            else
            {
                var info = new InfoFieldDevice { PinAssignment = first?.PinAssignment, DisplayName = first?.TryGetDisplayName(localCode), DeviceType = DeviceType, IsEnabledDisplayName = true, IsEnabledDeviceRemarks = true };
                info.DisplayNameChanged += EventHandler_PinAssignment_DisplayNameChanged;
                info.RemarkChanged += EventHandler_InfoField_RemarksChanged;
                infoFieldDevice = info;
            }
            // Both info fields are stored in the dependency properties before they are added to
            // the panel.
            InfoFieldDevice = infoFieldDevice;
            // Each description becomes one line. For example, pin X1, strip A, pin 3, address Q0.1
            // and an empty comment give "X1: A.3 Q0.1"; TrimEnd drops the trailing space.
            InfoField = new InfoField
            {
                Data = new ObservableCollection<object>(descriptions.Select(d => $"{d.PinAssignment}: {d.TerminalStrip}.{d.Pin} {d.PLC_Address} {d.CommentEnUs}".TrimEnd())),
            };
            panel.Children.Add(InfoFieldDevice);
            panel.Children.Add(InfoField);

            // A new list replaces the previous one, so it holds only the editors on screen now.
            ListDataInput = new DataInputs();
            // GroupBy keeps the order in which each pin assignment first occurs in the parameter
            // list.
            foreach (IGrouping<string, DeviceParameter> pin in parameters.GroupBy(p => p.PinAssignment))
            {
                var group = new DataInputGroup
                {
                    PinAssignment = pin.Key,
                    DataInputGroupHeader = descriptions.FirstOrDefault(d => d.PinAssignment == pin.Key)?.TryGetDisplayName(localCode) ?? pin.Key,
                };
                foreach (DeviceParameter parameter in pin)
                {
                    // Each editor is added both to the flat list and to its visual group.
                    DataInputBase input = GetDataInput(parameters, parameter.ParamName, false, DeviceData.AccessLevel);
                    ListDataInput.Add(input);
                    group.Add(input);
                }
                panel.Children.Add(group);
            }
        }

        public PlvcPinAssignmentBase()
        {

        }
        /// <summary>
        /// Registers the three dependency properties once for the type, before any instance exists.
        /// </summary>
        static PlvcPinAssignmentBase()
        {
            thisType = typeof(PlvcPinAssignmentBase);
            DataGridVisibilityProperty = DependencyProperty.Register("DataGridVisibility", typeof(Visibility), thisType);
            InfoFieldProperty = DependencyProperty.Register("InfoField", typeof(InfoField), thisType, new PropertyMetadata(OnInfoFieldChanged));
            InfoFieldDeviceProperty = DependencyProperty.Register("InfoFieldDevice", typeof(UserControl), thisType, new PropertyMetadata(OnInfoFieldDeviceChanged));
        }
    }
}
