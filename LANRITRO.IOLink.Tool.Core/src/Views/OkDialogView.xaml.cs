/*
 * Code-behind for a view deriving from SfDialog; it adds no logic beyond loading its XAML.
 */
using LANRITRO.SoftwareDesign.Controls;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Core.Views
{
    /// <summary>
    /// Interaktionslogik für OkDialogView.xaml
    /// </summary>
    public partial class OkDialogView : SfDialog
    {
        public OkDialogView()
        {
            // Creates the XAML-defined elements and assigns its named fields.
            InitializeComponent();
        }
    }
}
