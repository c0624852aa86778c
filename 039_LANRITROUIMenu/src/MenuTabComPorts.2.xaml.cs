using System.Windows;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Tab holding the list of serial ports.
    /// </summary>
    public class MenuTabComPorts : MenuTabBase
    {
        public MenuTabComPorts()
        {
        }

        private void FirstButton_Click(object o, RoutedEventArgs __)
        {
        }

        private void SecondButton_Click(object o, RoutedEventArgs __)
        {
        }
    }
}
