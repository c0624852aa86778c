using System.Collections.Generic;
using System.Windows;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement;
using LANRITRO.UI.Plvc.PinAssignments;
using WatchElement = LANRITRO.UI.Plvc.PinAssignments.Constants.Layout.Data.WatchElement;

namespace LANRITRO.UI.Plvc.WatchControl
{
    /// <summary>
    /// The watch of a PLVC: the live tree device - parameter group - pin assignment - parameter
    /// with value, computed value, unit, time and time-out. Checking a parameter offers it to the
    /// scope; a value older than its time-out is dropped.
    /// </summary>
    public partial class WatchControlTable : PlvcUserInterfaceBase
    {
        public WatchControlTable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A model shown anew takes the state of the watch that the device's data keep: its groups
        /// and pin assignments expanded or collapsed, unselected parameters shown or not.
        /// </summary>
        protected override void ProcessDeviceModelChanged(List<DeviceParameter> parameters)
        {
            if (bool.TryParse(Data?.Find(d => d.Type == Key.Command.UpdateWatchElementIsVisibleUnSelected)?.Value, out bool isVisibleUnSelected))
                CheckBoxIsVisibleUnSelected.IsChecked = isVisibleUnSelected;
            DeviceViewModel.SetIsVisibleUnSelected(CheckBoxIsVisibleUnSelected.IsChecked == true);
            foreach (ParamGroupViewModel group in DeviceViewModel.ParamGroupViewModels)
            {
                group.IsExpanded = IsExpanded(WatchElement.GROUP_PATH_COMPONENT_NAME, group.Name) ?? group.IsExpanded;
                foreach (PinAssignmentViewModel pin in group.PinAssignmentViewModels)
                    pin.IsExpanded = IsExpanded(WatchElement.PIN_ASSIGNMENT_PATH_COMPONENT_NAME, pin.Name) ?? pin.IsExpanded;
            }
        }

        private bool? IsExpanded(string kind, string name) => Data?.Find(d => d.Type == kind && d.Id == name)?.IsExpanded;

        protected override void OnTimeout()
        {
            base.OnTimeout();
            DeviceViewModel?.Check(0);
        }

        private void CheckBoxIsVisibleUnSelected_Changed(object sender, RoutedEventArgs e)
        {
            ProcessWatchElementIsVisibleUnSelectedChanged(CheckBoxIsVisibleUnSelected.IsChecked == true);
        }
    }
}
