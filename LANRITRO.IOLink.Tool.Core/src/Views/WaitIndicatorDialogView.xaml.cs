/*
 * Code-behind for a view deriving from SfDialogWaitIndicator rather than SfDialog; its constructor
 * only loads the paired XAML.
 */
using LANRITRO.SoftwareDesign.Controls;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Core.Views
{
    /// <summary>
    /// Interaktionslogik für WaitIndicatorDialogView.xaml
    /// </summary>
    public partial class WaitIndicatorDialogView : SfDialogWaitIndicator
    {
        public WaitIndicatorDialogView()
        {
            // Named elements from the XAML are unset before this call.
            InitializeComponent();
        }
    }
}
