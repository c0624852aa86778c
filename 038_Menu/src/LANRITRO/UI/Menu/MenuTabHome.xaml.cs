using MahApps.Metro.IconPacks;
using System.Windows;

namespace LANRITRO.UI.Menu
{
    /// <summary>
    /// Interaction logic for MenuTabHome.xaml
    /// </summary>
    public partial class MenuTabHome : MenuTabBase
    {
        public MenuTabHome()
        {
            // Builds the controls declared in MenuTabHome.xaml, so any code that touches those
            // named elements must run after this call.
            InitializeComponent();
        }

        private void ShowFeedback()
        {
        }

        private void ShowChangelog()
        {
        }

        protected override void ProcessHasFocusChanged(bool hasFocus)
        {
        }

        public static void SendMail()
        {
        }
    }
}
