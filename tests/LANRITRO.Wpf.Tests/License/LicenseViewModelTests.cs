/*
 * Drives the licence dialog's view model: a registration that a local LicenseServer refuses, and
 * the conditions under which the Register and Continue commands can run. StateService.Default and
 * Settings.Default are process-wide, so the first test points them at a fresh temp path and at the
 * test server before it registers.
 */
using System;
using System.IO;
using System.Threading;
using LANRITRO.License.Common.Properties;
using LANRITRO.License.Common.Services;
using LANRITRO.License.Common.Services.State;
using LANRITRO.LicenseDialog.WPF.Models;
using LANRITRO.LicenseDialog.WPF.ViewModels;
using LANRITRO.LicenseService;
using Xunit;

namespace LANRITRO.Wpf.Tests.License
{
    public class LicenseViewModelTests
    {
        private static LicenseViewModel NewViewModel() => new LicenseViewModel
        {
            Model = new LicenseInfo { Owner = "Anna", Company = "Contoso Engineering", Email = "anna@example.com", HardwareID = "ABC", IsPrivacyPolicyChecked = true },
        };

        [Fact]
        public void RegistrationIsRefusedByTheLicenseServer()
        {
            LicenseViewModel viewModel = NewViewModel();
            // A new GUID folder keeps this licence path apart from any other run.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "VisualTool.lic");
            StateService.Default.Path = path;
            StateService.Default.Info = viewModel.Model;
            using var server = new LicenseServer(0);
            // Registration then goes to the test server.
            Settings.Default.LicenseServerAddress = server.Address;

            viewModel.RegisterCommand.Execute(null);

            // Registering runs in the background, so the test waits up to ten seconds for an error
            // with the run finished.
            Assert.True(SpinWait.SpinUntil(() => viewModel.HasException && !viewModel.IsRegisteringRunning, TimeSpan.FromSeconds(10)));
            Assert.Equal("The licence server grants no licence.", viewModel.Model.ExceptionText);
            Assert.Null(viewModel.Model.License);
            Assert.False(viewModel.Model.IsActivated);
            // A refused registration writes no licence file.
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void RegisterAndContinueNeedTheRegistrantsDataThePrivacyPolicyAndNoRunOrError()
        {
            Assert.True(NewViewModel().RegisterCommand.CanExecute(null));
            Assert.True(NewViewModel().ContinueLicenseInfoCommand.CanExecute(null));

            // Each action takes away exactly one condition, so each one alone must block both
            // commands.
            foreach (Action<LicenseInfo> lack in new Action<LicenseInfo>[]
            {
                m => m.Owner = " ", m => m.Company = null, m => m.Email = "", m => m.IsPrivacyPolicyChecked = false, m => m.ExceptionText = "refused",
            })
            {
                LicenseViewModel viewModel = NewViewModel();
                lack(viewModel.Model);
                Assert.False(viewModel.RegisterCommand.CanExecute(null));
                Assert.False(viewModel.ContinueLicenseInfoCommand.CanExecute(null));
            }

            // A running update blocks registration. The flag is static, so it is cleared in
            // finally.
            UpdateService.IsRunning = true;
            try
            {
                Assert.False(NewViewModel().RegisterCommand.CanExecute(null));
            }
            finally
            {
                UpdateService.IsRunning = false;
            }
        }
    }
}
