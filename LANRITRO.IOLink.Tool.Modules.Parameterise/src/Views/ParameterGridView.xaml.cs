using System.Windows;
using System.Windows.Controls;
using SFDG = LANRITRO.SoftwareDesign.Controls;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise.Views
{
    /// <summary>
    /// Interaktionslogik für ParameterGridView.xaml
    /// </summary>
    public partial class ParameterGridView : UserControl
    {
        /// <summary>
        /// The toolbar region and grouping grid are declared in ParameterGridView.xaml; when first
        /// loaded, the view model's LoadedCommand shows the variables and starts reading them. The
        /// region keeps the view and loads it again each time it is shown, so that reading is
        /// started once.
        /// </summary>
        public ParameterGridView()
        {
            // Builds the XAML tree; ParameteriseToolBarRegion and DatagridGrouping are null before
            // this call.
            InitializeComponent();
            Loaded += OnFirstLoaded;
        }

        private void OnFirstLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnFirstLoaded;
            (DataContext as ViewModels.ParameterGridViewModel)?.LoadedCommand.Execute(null);
        }
    }
}
