/*
 * WPF user control code-behind that only loads its XAML layout.
 */
using Prism.Ioc;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Views
{
    /// <summary>
    /// Interaction logic for ObservedParameterView.xaml
    /// </summary>
    public partial class ObservedParameterView : UserControl
    {
        public ObservedParameterView()
        {
            // Without this call the control would display nothing.
            InitializeComponent();
        }
    }
}
