using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    public partial class PlvcUiParamGroup : PlvcUserInterfaceBase, IComponentConnector
    {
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

        public string ParamGroupDisplayName { get; set; }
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

        private UiLayoutElement GetUiLayoutElement(string type, string basedevice, string extension1, string extension2, string extension3)
        {
            return null;
        }

        private UiLayoutElement GetUiLayoutElementCan()
        {
            return null;
        }
        private UiLayoutElement GetUiLayoutElementConfig()
        {
            return null;
        }
        private UiLayoutElement GetUiLayoutElementInfo()
        {
            return null;
        }

        /// <summary>
        /// Callers that omit maxElementsPerRow get a row width of two elements.
        /// </summary>
        private UiLayoutElement GetUiLayoutElements(List<DeviceParameter> deviceparameters, int maxElementsPerRow = 2)
        {
            return null;
        }

        /// <summary>
        /// Callers that omit maxElementsPerRow get a row width of five elements, wider than the
        /// default of the general layout method.
        /// </summary>
        private UiLayoutElement GetUiLayoutElementsDistinctChannels(List<DeviceParameter> deviceparameters, int maxElementsPerRow = 5)
        {
            return null;
        }

        private UiLayoutElement GetUiLayoutElementsDistinctChannelsPropValves(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcAnalogInputs(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcDigitalInputs(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcDigitalOutputs(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessRelaisOutputs(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcFrequencyInputs(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcDigitalPwmOutputs(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcPropValves(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcCommunicationCanSettingsAnalog(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcCommunicationCanSettingsCommunication(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcHiddenParameter(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcInternalParameter(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcSpecialParameter(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcConfigurationParameter(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        private UiLayoutElement ProcessPlvcInfo(List<DeviceParameter> deviceparameters)
        {
            return null;
        }

        #endregion
    }
}
