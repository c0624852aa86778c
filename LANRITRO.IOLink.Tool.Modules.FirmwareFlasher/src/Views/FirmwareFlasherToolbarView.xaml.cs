/*
 * Code-behind for the firmware toolbar entry; the ViewSortHint value "110" sets its position among
 * the views in a region.
 */
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Modules.FirmwareFlasher.Views
{
    /// <summary>
    /// Interaction logic for FirmwareFlasherToolbarView.xaml
    /// </summary>
    [ViewSortHint("110")]
    public partial class FirmwareFlasherToolbarView : ItemsControl
    {
        public FirmwareFlasherToolbarView()
        {
            InitializeComponent();
        }
    }
}
