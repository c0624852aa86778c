/*
 * WPF user control code-behind whose only job is building its XAML-declared content.
 */
using Prism.Ioc;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Views
{
    /// <summary>
    /// Interaction logic for OutputsConfigurationView.xaml
    /// </summary>
    public partial class OutputsConfigurationView : UserControl
    {
        public OutputsConfigurationView()
        {
            // Skipping this call leaves the control empty when shown.
            InitializeComponent();
        }
    }
}
