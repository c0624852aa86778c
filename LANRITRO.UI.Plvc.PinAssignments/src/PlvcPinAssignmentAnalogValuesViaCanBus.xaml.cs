/*
 * WPF code-behind that loads its XAML layout, assigns the "AnalogInput" parameter group and
 * otherwise relies on PlvcPinAssignmentBase for initialization.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Linq.Expressions;
using LANRITRO.ConfigurationData;
using LANRITRO.Configuration;
using LANRITRO.Devices.Plvc.Parameters;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaction logic for PlvcPinAssignmentAnalogValuesViaCanBus.xaml
    /// </summary>
    public partial class PlvcPinAssignmentAnalogValuesViaCanBus : PlvcPinAssignmentBase
    {
        public PlvcPinAssignmentAnalogValuesViaCanBus() : base()
        {
            InitializeComponent();
            // ParamGroup is set in the constructor, so it already holds "AnalogInput" before any
            // Init call.
            ParamGroup = "AnalogInput";
        }

        public override bool Init(object o)
        {
            // Init succeeds only when the base initialization succeeds; no page-specific setup
            // follows.
            if (!base.Init(o)) return false;
            return true;
        }

        UiLayoutElement GetUiLayoutElementsDistinctChannels(List<DeviceParameter> deviceparameters, int maxElementsPerRow = 5)
        {
            return null;
        }
    }
}
