/*
 * Window of the newer-version dialog; clicking OK closes it with true.
 */
using System.Windows;

namespace LANRITRO.LicenseDialog.WPF
{
    /// <summary>
    /// The newer-version dialog over a NewerVersionAvailableModel.
    /// </summary>
    public partial class NewerVersionAvailableView : Window
    {
        public NewerVersionAvailableView()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened by ShowDialog, which then returns true.
            DialogResult = true;
        }
    }
}
