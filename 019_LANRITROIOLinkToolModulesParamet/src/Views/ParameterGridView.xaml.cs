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
        /// Code-behind holds no logic; the toolbar region and grouping grid are declared in
        /// ParameterGridView.xaml.
        /// </summary>
        public ParameterGridView()
        {
            // Builds the XAML tree; ParameteriseToolBarRegion and DatagridGrouping are null before
            // this call.
            InitializeComponent();
        }
    }
}
