/*
 * Builds the WPF layout for one device parameter group and shows it in GridParamGroup. When the
 * device model changes, the parameter list is stored, a tree of layout elements is chosen by the
 * group name in ParamGroup, and a data input is made for each parameter. Most groups keep only the
 * parameters of their own group name, then group them by pin assignment or by channel into one
 * child element per key, each holding one element per parameter. The CAN group joins two such
 * trees under one element. GetUiLayoutElement and its CAN, configuration and info helpers read the
 * stored deviceParameters field, so it must be set before the layout is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    public partial class PlvcUiParamGroup : PlvcUserInterfaceBase, IComponentConnector
    {
        /// <summary>
        /// Owner type passed to the dependency property registration in the static constructor.
        /// </summary>
        private static readonly Type thisType;

        static PlvcUiParamGroup()
        {
            // The owner type is set first because the registration on the next line passes it, and
            // static field initializers would otherwise leave it null at that point.
            thisType = typeof(PlvcUiParamGroup);
            // The dependency property is registered once per type, in the static constructor,
            // before any instance can set or bind it.
            ParamGroupDisplayNameProperty =
                DependencyProperty.Register(nameof(ParamGroupDisplayName), typeof(string), thisType, new PropertyMetadata(OnParamGroupDisplayNameChanged));
        }

        /// <summary>
        /// InitializeComponent loads the XAML and connects its named elements, so those elements
        /// are null until it has run.
        /// </summary>
        public PlvcUiParamGroup() => this.InitializeComponent();

        #region " -=# Properties #=- "

        /// <summary>
        /// WPF bindings and XAML set the value through SetValue directly and skip this wrapper, so
        /// logic placed in get or set would not run for them. When the value is null, the CAN
        /// layout falls back to "CAN" and other groups fall back to a looked-up or raw group name.
        /// </summary>
        public string ParamGroupDisplayName
        {
            get => (string)GetValue(ParamGroupDisplayNameProperty);
            set => SetValue(ParamGroupDisplayNameProperty, value);
        }
        public static readonly DependencyProperty ParamGroupDisplayNameProperty;

        private static void OnParamGroupDisplayNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region " -=# Methods #=- "

        /// <summary>
        /// This returns true for any argument, including null.
        /// </summary>
        public override bool Init(object o)
        {
            return true;
        }

        /// <summary>
        /// The parameters of the screen's group that the layout shows.
        /// </summary>
        private List<DeviceParameter> deviceParameters = new List<DeviceParameter>();

        /// <summary>
        /// The layout of the group, with an editor beside each parameter.
        /// </summary>
        protected override void ProcessDeviceModelChanged(List<DeviceParameter> parameters)
        {
            // The field is set first because GetUiLayoutElement and the helpers it calls read
            // deviceParameters, not this argument; without this line they would lay out the
            // previous model's parameters.
            deviceParameters = parameters;
            UiLayoutElement element = GetUiLayoutElement(ParamGroup, BaseDevice, Extension1, Extension2, Extension3);
            // A new collection on each change keeps data inputs from an earlier model out of the
            // new layout.
            ListDataInput = new DataInputs();
            foreach (DeviceParameter parameter in parameters)
                ListDataInput.Add(GetDataInput(parameters, parameter.ParamName, false, DeviceData.AccessLevel));
            // Clearing first keeps the grid to a single layout child; when no element is returned,
            // the grid is left empty.
            GridParamGroup.Children.Clear();
            if (element != null)
                GridParamGroup.Children.Add(Get(GridParamGroup, element, ListDataInput, 0, Data));
        }

        /// <summary>
        /// The layout of a parameter group: CAN, configuration and information have their own,
        /// the groups of pins show their channels; the device parts do not change it.
        /// </summary>
        private UiLayoutElement GetUiLayoutElement(string type, string basedevice, string extension1, string extension2, string extension3)
        {
            // The match is an exact, case-sensitive comparison on the group name. A null or
            // unknown name, such as "Foo", goes to the default case, which lays out every stored
            // parameter, unfiltered and grouped by pin assignment.
            switch (type)
            {
                case "CommunicationViaCAN":
                    return GetUiLayoutElementCan();
                case "Configuration":
                    return GetUiLayoutElementConfig();
                case "Info":
                    return GetUiLayoutElementInfo();
                case "AnalogInput":
                    // Each pin group keeps only parameters whose own ParamGroup equals the case
                    // label, then groups them by channel.
                    return ProcessPlvcAnalogInputs(deviceParameters);
                case "DigitalInput":
                    return ProcessPlvcDigitalInputs(deviceParameters);
                case "DigitalOutput":
                    return ProcessPlvcDigitalOutputs(deviceParameters);
                case "RelaisOutput":
                    return ProcessRelaisOutputs(deviceParameters);
                case "FrequencyInput":
                    return ProcessPlvcFrequencyInputs(deviceParameters);
                case "DigitalPWMOutput":
                    return ProcessPlvcDigitalPwmOutputs(deviceParameters);
                case "PropValve":
                    return ProcessPlvcPropValves(deviceParameters);
                case "HiddenParameter":
                    return ProcessPlvcHiddenParameter(deviceParameters);
                case "Internal":
                    return ProcessPlvcInternalParameter(deviceParameters);
                case "UserParameter":
                    return ProcessPlvcSpecialParameter(deviceParameters);
                default:
                    return GetUiLayoutElements(deviceParameters);
            }
        }

        private UiLayoutElement GetUiLayoutElementCan()
        {
            // The outer CAN element is built here instead of in GetElements, so its id is always
            // "CommunicationViaCAN".
            UiLayoutElement element = GetElement("CommunicationViaCAN", ParamGroupDisplayName ?? "CAN");
            // The communication part is added even when no parameter belongs to it, giving an
            // element with no children.
            element.Elements.Add(ProcessPlvcCommunicationCanSettingsCommunication(deviceParameters));
            UiLayoutElement analog = ProcessPlvcCommunicationCanSettingsAnalog(deviceParameters);
            // The analog part is added only when at least one parameter of group
            // "CommunicationCanAnalog" exists, since each such parameter yields at least one keyed
            // child.
            if (analog.Elements.Count > 0)
                element.Elements.Add(analog);
            return element;
        }
        private UiLayoutElement GetUiLayoutElementConfig()
        {
            return ProcessPlvcConfigurationParameter(deviceParameters);
        }
        private UiLayoutElement GetUiLayoutElementInfo()
        {
            return ProcessPlvcInfo(deviceParameters);
        }

        /// <summary>
        /// Callers that omit maxElementsPerRow get a row width of two elements.
        /// </summary>
        private UiLayoutElement GetUiLayoutElements(List<DeviceParameter> deviceparameters, int maxElementsPerRow = 2)
        {
            // Parameters sharing a pin assignment go under one child, named from the pin
            // assignment descriptions for the local language.
            return GetElements(deviceparameters, p => p.PinAssignment, p => GetPinAssignmentDisplayName(p.PinAssignment));
        }

        /// <summary>
        /// Callers that omit maxElementsPerRow get a row width of five elements, wider than the
        /// default of the general layout method.
        /// </summary>
        private UiLayoutElement GetUiLayoutElementsDistinctChannels(List<DeviceParameter> deviceparameters, int maxElementsPerRow = 5)
        {
            // A parameter with a channel is keyed by the channel text and shown as, for example,
            // "Channel 2"; one without a channel is keyed by its pin assignment and named through
            // GetPinAssignmentDisplayName.
            return GetElements(deviceparameters, p => p.Channel?.ToString() ?? p.PinAssignment, p => p.Channel == null ? GetPinAssignmentDisplayName(p.PinAssignment) : "Channel " + p.Channel);
        }

        private UiLayoutElement GetUiLayoutElementsDistinctChannelsPropValves(List<DeviceParameter> deviceparameters)
        {
            // The proportional valves pass 1 as the row width where the other pin groups use the
            // default.
            return GetUiLayoutElementsDistinctChannels(deviceparameters, 1);
        }

        private UiLayoutElement ProcessPlvcAnalogInputs(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElementsDistinctChannels(InGroup(deviceparameters, "AnalogInput"));
        }

        private UiLayoutElement ProcessPlvcDigitalInputs(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElementsDistinctChannels(InGroup(deviceparameters, "DigitalInput"));
        }

        private UiLayoutElement ProcessPlvcDigitalOutputs(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElementsDistinctChannels(InGroup(deviceparameters, "DigitalOutput"));
        }

        private UiLayoutElement ProcessRelaisOutputs(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElementsDistinctChannels(InGroup(deviceparameters, "RelaisOutput"));
        }

        private UiLayoutElement ProcessPlvcFrequencyInputs(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElementsDistinctChannels(InGroup(deviceparameters, "FrequencyInput"));
        }

        private UiLayoutElement ProcessPlvcDigitalPwmOutputs(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElementsDistinctChannels(InGroup(deviceparameters, "DigitalPWMOutput"));
        }

        private UiLayoutElement ProcessPlvcPropValves(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElementsDistinctChannelsPropValves(InGroup(deviceparameters, "PropValve"));
        }

        /// <summary>
        /// The CAN values of the analog inputs, and the settings of the CAN communication.
        /// </summary>
        private UiLayoutElement ProcessPlvcCommunicationCanSettingsAnalog(List<DeviceParameter> deviceparameters)
        {
            // Only parameters of group "CommunicationCanAnalog" are kept, grouped by pin
            // assignment.
            return GetUiLayoutElements(InGroup(deviceparameters, "CommunicationCanAnalog"));
        }

        private UiLayoutElement ProcessPlvcCommunicationCanSettingsCommunication(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElements(InGroup(deviceparameters, "CommunicationViaCAN"));
        }

        private UiLayoutElement ProcessPlvcHiddenParameter(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElements(InGroup(deviceparameters, "HiddenParameter"));
        }

        private UiLayoutElement ProcessPlvcInternalParameter(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElements(InGroup(deviceparameters, "Internal"));
        }

        private UiLayoutElement ProcessPlvcSpecialParameter(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElements(InGroup(deviceparameters, "UserParameter"));
        }

        private UiLayoutElement ProcessPlvcConfigurationParameter(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElements(InGroup(deviceparameters, "Configuration"));
        }

        private UiLayoutElement ProcessPlvcInfo(List<DeviceParameter> deviceparameters)
        {
            return GetUiLayoutElements(InGroup(deviceparameters, "Info"));
        }

        private static List<DeviceParameter> InGroup(List<DeviceParameter> deviceparameters, string paramGroup)
        {
            // Returns a new list in the input order, empty when no parameter matches; the
            // comparison is ordinal and case-sensitive.
            return deviceparameters.Where(p => p.ParamGroup == paramGroup).ToList();
        }

        /// <summary>
        /// An element (layout type 1) of the group with one element per key (pin assignment or
        /// channel), each holding one element per parameter.
        /// </summary>
        private UiLayoutElement GetElements(List<DeviceParameter> deviceparameters, Func<DeviceParameter, string> key, Func<DeviceParameter, string> displayName)
        {
            // With an empty list the control's own ParamGroup names the element, so the result
            // still has an id.
            string paramGroup = deviceparameters.FirstOrDefault()?.ParamGroup ?? ParamGroup;
            // The display name is chosen in order: the ParamGroupDisplayName property, the group's
            // localized name from PlvcBase.DeviceParamGroups, then the raw group name.
            UiLayoutElement element = GetElement(paramGroup, ParamGroupDisplayName ?? PlvcBase.DeviceParamGroups?.GetByName(paramGroup ?? "")?.TryGetDisplayName(DeviceData.LocalCode) ?? paramGroup);
            // GroupBy keeps the order in which keys first appear. For parameters on channels 1, 1
            // and 2 it gives two children: "Channel 1" with two elements, then "Channel 2" with
            // one.
            foreach (IGrouping<string, DeviceParameter> keyed in deviceparameters.GroupBy(key))
            {
                // The child's display name is taken from the first parameter of its key, since all
                // of them share that key.
                UiLayoutElement sub = GetElement(keyed.Key, displayName(keyed.First()));
                // Each parameter element uses ParamName as its id, which is also the name its data
                // input was made from, and falls back to that name when no localized name exists.
                sub.Elements.AddRange(keyed.Select(p => GetElement(p.ParamName, p.TryGetDisplayName(DeviceData.LocalCode) ?? p.ParamName)));
                element.Elements.Add(sub);
            }
            return element;
        }

        private static UiLayoutElement GetElement(string id, string displayName)
        {
            // Every element, whether group, key or parameter, gets DisplayType 1 and its own empty
            // list, so children added to one element never appear in another.
            return new UiLayoutElement { Id = id, DisplayName = displayName, DisplayType = 1, Elements = new List<UiLayoutElement>() };
        }

        private string GetPinAssignmentDisplayName(string pinAssignment)
        {
            // The first description with an equal pin assignment supplies the localized name; with
            // no match, or no name for the local code, the pin assignment text itself is returned.
            return GetDeviceDescriptions().Get().FirstOrDefault(d => d.PinAssignment == pinAssignment)?.TryGetDisplayName(DeviceData.LocalCode) ?? pinAssignment;
        }

        #endregion
    }
}
