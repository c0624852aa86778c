using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using LANRITRO.License.Common.Services.State;
using LANRITRO.LicenseDialog.WPF.Models;
using LANRITRO.LicenseDialog.WPF.ViewModels;
using LicenseCommon;

namespace LANRITRO.LicenseDialog.WPF
{
    /// <summary>
    /// The licence dialog over a LicenseViewModel of this machine: the licence a registration
    /// receives is saved to Path. It closes with true through Exit (with ValidateBeforeClose only
    /// when the licence it holds passes), else with false; SizeHasChanged then tells whether the
    /// licence file at Path was written meanwhile.
    /// </summary>
    public partial class LicenseDialog : Window, IDisposable
    {
        private readonly LicenseViewModel viewModel;
        private string path;
        private long lengthAtStart = -1;
        private FullLicense licenseShown;

        public LicenseDialog()
        {
            InitializeComponent();
            viewModel = new LicenseViewModel { Model = new LANRITRO.LicenseDialog.WPF.Models.LicenseInfo { HardwareID = Machine.GetMachine().GetHardwareID(), LicenseInfo = true } };
            StateService.Default.Info = viewModel.Model;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            DataContext = viewModel;
        }

        /// <summary>
        /// The licence file that a licence received is saved to.
        /// </summary>
        public string Path
        {
            get => path;
            set
            {
                path = value;
                StateService.Default.Path = value;
                lengthAtStart = LengthOf(value);
            }
        }

        /// <summary>
        /// Held for the caller: the licence server's address is the setting LicenseServerAddress.
        /// </summary>
        public bool AutoDetectIp { get; set; }

        /// <summary>
        /// When true, Exit closes with true only if the licence the dialog holds passes.
        /// </summary>
        public bool ValidateBeforeClose { get; set; }

        /// <summary>
        /// Held for the caller: the licence check (the hardware ID and the licence service) compares
        /// no computer name.
        /// </summary>
        public bool RelaxedComputerNameCheck { get; set; }

        /// <summary>
        /// Whether the licence file at Path was written (its length differs) since Path was set.
        /// </summary>
        public bool SizeHasChanged => LengthOf(path) != lengthAtStart;

        private static long LengthOf(string file) => File.Exists(file) ? new FileInfo(file).Length : -1;

        private async void Exit_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = !ValidateBeforeClose || await LANRITRO.License.Common.LicenseService.Default.VerifyManualAsync(viewModel.Model, false);
        }

        /// <summary>
        /// Shows the newer-version dialog once for a licence received that names a newer version.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FullLicense license = viewModel.Model.License;
            if (license == licenseShown || string.IsNullOrEmpty(license?.NewerVersion))
                return;
            licenseShown = license;
            new NewerVersionAvailableView { Owner = this, DataContext = new NewerVersionAvailableModel { Model = license } }.ShowDialog();
        }

        /// <summary>
        /// Lets go of the licence library's state of this dialog.
        /// </summary>
        public void Dispose()
        {
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            StateService.Default.Info = null;
            StateService.Default.Path = null;
        }
    }
}
