/*
 * Code-behind for a view deriving from SfDialog, whose content is defined entirely in its paired
 * XAML.
 */
using LANRITRO.SoftwareDesign.Controls;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Core.Views
{
    /// <summary>
    /// Interaktionslogik für ConfirmCancelDialogView.xaml
    /// </summary>
    public partial class ConfirmCancelDialogView : SfDialog
    {
        public ConfirmCancelDialogView()
        {
            // Builds the XAML-defined elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
