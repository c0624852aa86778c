using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The data the watch shows (the device's data).
        /// </summary>
        public object DataObject => DeviceData;

        /// <summary>
        /// The editors the watch hosts; they are checked with it.
        /// </summary>
        public List<DataInputBase> WatchControlInputsList { get; } = new List<DataInputBase>();

        protected override void OnTimeout()
        {
            base.OnTimeout();
            DeviceViewModel?.Check(0);
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                foreach (DataInputBase input in WatchControlInputsList.ToList())
                    input.Check(WatchControlInputsList.Count);
            }));
        }

        private void CheckBoxIsVisibleUnSelected_Changed(object sender, RoutedEventArgs e)
        {
            ProcessWatchElementIsVisibleUnSelectedChanged(CheckBoxIsVisibleUnSelected.IsChecked == true);
        }
    }
}
