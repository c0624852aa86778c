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
        /// The toolbar region and grouping grid are declared in ParameterGridView.xaml; once
        /// loaded, the view model's LoadedCommand shows the variables and starts reading them.
        /// </summary>
        public ParameterGridView()
        {
            // Builds the XAML tree; ParameteriseToolBarRegion and DatagridGrouping are null before
            // this call.
            InitializeComponent();
            Loaded += (sender, e) => (DataContext as ViewModels.ParameterGridViewModel)?.LoadedCommand.Execute(null);
        }
    }
}
