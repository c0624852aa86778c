using System.Windows;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Tab holding the list of USB CAN adapters.
    /// </summary>
    public partial class MenuTabPcanUsbs : MenuTabBase
    {
        public MenuTabPcanUsbs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has the PLVCs on the CAN adapters scanned.
        /// </summary>
        private void FirstButton_Click(object o, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.ScanForDevicesPlvcCan);
        }

        /// <summary>
        /// Opens the screen of all connections.
        /// </summary>
        private void SecondButton_Click(object o, RoutedEventArgs __)
        {
            RequestUi(LANRITRO.UI.Key.ConnectionsInfoAll);
        }
    }
}
