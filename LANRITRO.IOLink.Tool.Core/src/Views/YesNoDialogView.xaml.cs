/*
 * Code-behind for a view deriving from SfDialog; all content comes from its XAML, and the
 * constructor only loads it.
 */
using LANRITRO.SoftwareDesign.Controls;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Core.Views
{
    /// <summary>
    /// Interaktionslogik für YesNoDialogView.xaml
    /// </summary>
    public partial class YesNoDialogView : SfDialog
    {
        public YesNoDialogView()
        {
            InitializeComponent();
        }
    }
}
