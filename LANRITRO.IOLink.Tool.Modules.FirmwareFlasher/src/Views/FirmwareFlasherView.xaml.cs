using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Modules.FirmwareFlasher.Views
{
    /// <summary>
    /// Interaction logic for FirmwareFlasherView.xaml: the firmware update with its progress.
    /// </summary>
    public partial class FirmwareFlasherView : UserControl
    {
        public FirmwareFlasherView()
        {
            InitializeComponent();
        }
    }
}
