using System.Windows;
using LANRITRO.UI.Plvc.PinAssignments;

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
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(DeviceViewModel))
                    Dispatcher.BeginInvoke(new System.Action(() => DeviceViewModel?.SetIsVisibleUnSelected(CheckBoxIsVisibleUnSelected.IsChecked == true)));
            };
        }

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
