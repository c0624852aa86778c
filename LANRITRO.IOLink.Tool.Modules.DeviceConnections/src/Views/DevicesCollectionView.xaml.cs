using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Controls;

namespace LANRITRO.IOLink.Tool.Modules.DeviceConnections.Views
{
    /// <summary>
    /// Interaction logic for DevicesCollectionView.xaml
    /// </summary>
    public partial class DevicesCollectionView : UserControl
    {
        /// <summary>
        /// Builds the toolbar region and side panel declared in the XAML; no view model is assigned
        /// here. Once loaded, the view model's LoadedCommand connects the hardware.
        /// </summary>
        public DevicesCollectionView()
        {
            // Must run first so named elements like DeviceList exist before any use.
            InitializeComponent();
            Loaded += (sender, e) => (DataContext as ViewModels.DevicesCollectionViewModel)?.LoadedCommand.Execute(null);
        }
    }
}
