using System.Windows;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Tab holding the list of USB CAN adapters.
    /// </summary>
    public class MenuTabPcanUsbs : MenuTabBase
    {
        public MenuTabPcanUsbs()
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
