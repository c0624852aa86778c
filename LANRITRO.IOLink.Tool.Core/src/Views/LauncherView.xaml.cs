/*
 * Code-behind for a top-level WPF Window whose content is declared entirely in its paired XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.IOLink.Tool.Core.Views
{
    /// <summary>
    /// Interaktionslogik für LauncherView.xaml
    /// </summary>
    public partial class LauncherView : Window
    {
        public LauncherView()
        {
            // Loads the compiled XAML and connects its named elements to this window.
            InitializeComponent();
        }
    }
}
