using MahApps.Metro.IconPacks;
using System;
using System.Diagnostics;
using System.IO;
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
            feedbackButton.Click += (sender, e) => ShowFeedback();
            changelogButton.Click += (sender, e) => ShowChangelog();
            // The program's own screens, opened through the UI manager by their keys.
            toolsButton.Click += (sender, e) => RequestUi(LANRITRO.UI.Key.Tools);
            systemInfoButton.Click += (sender, e) => RequestUi(LANRITRO.UI.Key.SystemInfo);
            threadsInfoButton.Click += (sender, e) => RequestUi(LANRITRO.UI.Key.ThreadsInfo);
            devicesButton.Click += (sender, e) => RequestUi(LANRITRO.UI.Key.Devices);
            localizationButton.Click += (sender, e) => RequestUi(LANRITRO.UI.Key.Localization);
        }

        private void ShowFeedback()
        {
            SendMail();
        }

        /// <summary>
        /// Opens the changelog beside the program (Changelog.txt), when there is one.
        /// </summary>
        private void ShowChangelog()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Changelog.txt");
            if (File.Exists(path))
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            else
                MessageBox.Show("No changelog beside the program: " + path, (string)Header);
        }

        protected override void ProcessHasFocusChanged(bool hasFocus)
        {
        }

        /// <summary>
        /// The program's feedback e-mail, the window's (AppWindow), which SendMail opens.
        /// </summary>
        public static event EventHandler FeedbackRequested;

        /// <summary>
        /// Opens the program's feedback e-mail to the support in the mail program.
        /// </summary>
        public static void SendMail()
        {
            FeedbackRequested?.Invoke(null, EventArgs.Empty);
        }
    }
}
