using System.Collections.ObjectModel;
using System.Windows.Media;
using LANRITRO.UI.Devices.Plvc.WatchControl.Model;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement
{
    /// <summary>
    /// A parameter of the watch as other screens take it (the scope draws it): its row in the
    /// watch, the colours it is drawn in and how it is read.
    /// </summary>
    public class BaseWatchElement : IWatchElementIsExpanded
    {
        private readonly ParameterViewModel viewModel;

        public BaseWatchElement(ParameterViewModel viewModel = null)
        {
            this.viewModel = viewModel;
        }

        public Parameter Parameter => viewModel?.Parameter;

        /// <summary>
        /// The check of the parameter's row in the watch.
        /// </summary>
        public bool IsSelected
        {
            get { return viewModel?.IsSelected == true; }
            set
            {
                if (viewModel != null)
                    viewModel.IsSelected = value;
            }
        }

        public bool IsExpanded { get; set; }

        public SolidColorBrush SolidColorBrush { get; set; }

        /// <summary>
        /// One colour per series the parameter is drawn in; null: its SolidColorBrush alone.
        /// </summary>
        public ObservableCollection<SolidColorBrush> ParameterColors { get; set; }

        /// <summary>
        /// Whether the element offers its read options, and the one chosen: "Standalone" reads
        /// the parameter periodically on its own.
        /// </summary>
        public bool IsBindableOptions { get; set; } = true;

        public string SelectedWatchElementOption { get; set; } = "Standalone";
    }
}
