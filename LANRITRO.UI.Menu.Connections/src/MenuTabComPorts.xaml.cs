using System.Windows;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Tab holding the list of serial ports.
    /// </summary>
    public partial class MenuTabComPorts : MenuTabBase
    {
        public MenuTabComPorts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has the serial ports scanned.
        /// </summary>
        private void FirstButton_Click(object o, RoutedEventArgs __)
        {
            OnCommandEvent(LANRITRO.UI.Key.Command.ScanForIoEndpointsSerial);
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
