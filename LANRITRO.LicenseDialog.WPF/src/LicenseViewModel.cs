/*
 * Backs a WPF license registration dialog, with properties that pass edits to a LicenseInfo model
 * and raise change notifications, and commands that drive the flow. Registering sets the shared
 * UpdateService.IsRunning flag and posts the model through VerifierService.doHttpPost on a worker
 * thread. It then either copies the returned license into the model and saves it through
 * StateService, or records the state's error message. CheckModel then re-notifies the bound
 * properties so the view reads them again. A second view model shows an update notice for a
 * FullLicense.
 */
using LANRITRO.License.Common;
using LicenseCommon;
using LANRITRO.LicenseDialog.WPF.Models;
using LANRITRO.License.Common.Services;
using LANRITRO.License.Common.Services.State;
using LANRITRO.License.Common.Services.Verifying;
using LANRITRO.UI.MVVM.Commands.Generic;
using LANRITRO.UI.MVVM.Generic;
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LANRITRO.LicenseDialog.WPF.Models.Server;
using LicenseInfo = LANRITRO.LicenseDialog.WPF.Models.LicenseInfo;

namespace LANRITRO.LicenseDialog.WPF.ViewModels
{
    public class LicenseViewModel : ViewModelBase<LicenseInfo>
    {
        public bool CloseTrigger { get; set; } = false;


        public string Owner
        {
            get => Model.Owner;
            set
            {
                Model.Owner = value;
                OnPropertyChanged();
            }
        }


        public string Company
        {
            get => Model.Company;
            set
            {
                Model.Company = value;
                OnPropertyChanged();
            }
        }


        public string Mail
        {
            get => Model.Email;
            set
            {
                Model.Email = value;
                OnPropertyChanged();
            }
        }


        public string HardwareID => Model.HardwareID;

        public bool IsPrivacyPolicyChecked
        {
            get => Model.IsPrivacyPolicyChecked;
            set
            {
                Model.IsPrivacyPolicyChecked = value;
                OnPropertyChanged();
            }
        }

        public bool IsRegisteringRunning
        {
            // The value lives in UpdateService, not the model, so the setter ignores its argument
            // and only raises a notification that makes bindings read this getter again.
            get => UpdateService.IsRunning;
            set
            {
                OnPropertyChanged();
            }
        }

        public bool HasException
        {
            // Derived from ExceptionText, so any non-null text, even empty, counts; the setter
            // exists only to raise the notification.
            get => Model.ExceptionText != null;
            set
            {
                OnPropertyChanged();
            }
        }

        public bool IsRegistered
        {
            get => Model.IsRegistered;
            set
            {
                Model.IsRegistered = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Needed after the model is changed directly, as in RegisterOnlineAsync, because no
        /// property setter fires then and the view would keep showing stale values.
        /// </summary>
        private void CheckModel()
        {
            OnPropertyChanged(nameof(Owner));
            OnPropertyChanged(nameof(Company));
            OnPropertyChanged(nameof(Mail));
            OnPropertyChanged(nameof(HardwareID));
            OnPropertyChanged(nameof(IsPrivacyPolicyChecked));
            OnPropertyChanged(nameof(IsRegisteringRunning));
            OnPropertyChanged(nameof(HasException));
        }

        private Task ExecuteRegisterOnlineAsync()
        {
            // Task.Run moves the blocking doHttpPost call off the UI thread; RegisterOnlineAsync
            // itself runs synchronously and returns an already-completed task.
            return Task.Run(RegisterOnlineAsync);
        }

        private Task RegisterOnlineAsync()
        {
            var req = new TransferModel { Info = Model };
            var (serverresult, responseresult) = VerifierService.doHttpPost(req, false);
            if (serverresult is ServerResult.Success)
            {
                var transfer = responseresult.requestResult;
                // A success result that lacks either the license or its data leaves the model
                // unchanged.
                if (transfer.License == null || transfer.LicenseData == null)
                    return Task.CompletedTask;

                Model.ExceptionText = null;
                Model.Activateable = true;
                Model.License = transfer.License;
                Model.LicenseData = transfer.LicenseData;
                // IsActivated is true only for the Activated type; Save runs after every field is
                // filled so the stored state is complete.
                Model.IsActivated = transfer.Type == OnlineState.Activated;
                Model.Type = transfer.Type;
                StateService.Default.Save();
            }
            else
            {
                // Non-null text makes HasException true, which makes CanExecuteRegister false, so
                // register and continue stay disabled while the text remains.
                Model.ExceptionText = Model.State!.ExceptionMessage;
            }
            UpdateService.IsRunning = false;
            return Task.CompletedTask;
        }

        private bool CanExecuteRegister()
        {
            // For example, Owner "Ann", Company " " and a filled Mail give false, because
            // whitespace-only input counts as empty; the policy box must also be checked and no
            // registration may be running.
            return !IsRegisteringRunning && IsPrivacyPolicyChecked && !string.IsNullOrWhiteSpace(Owner)
                    && !string.IsNullOrWhiteSpace(Company) && !string.IsNullOrWhiteSpace(Mail)
                    && HasException is false;
        }

        private static bool IsValidEmail(string email)
        {
            var trimmedEmail = email.Trim();

            if (trimmedEmail.EndsWith("."))
                return false;

            try
            {
                System.Net.Mail.MailAddress addr = new(email);
                return addr.Address == trimmedEmail;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each read of these expression-bodied properties builds a new command instance.
        /// </summary>
        public CommandBase DeactivateCommand => new((d) =>
        {
            Model.IsActivated = false;
            CheckModel();
        });

        public CommandBase ContinueLicenseInfoCommand => new((d) =>
        {
            // Uses the same enabling conditions as registration, so the info step can only be left
            // once the form is complete.
            Model.LicenseInfo = false;
            CheckModel();
        }, (d) => CanExecuteRegister());

        public CommandBase RegisterCommand => new(async (d) =>
        {
            // Set before the worker starts so IsRegisteringRunning already reads true and
            // CanExecuteRegister blocks a second click; RegisterOnlineAsync clears the flag when
            // the call succeeds or fails.
            UpdateService.IsRunning = true;
            IsRegisteringRunning = true;
            await ExecuteRegisterOnlineAsync();
            CheckModel();
        }, (d) => CanExecuteRegister());

        public CommandBase EExitCommand => new((d) =>
        {
            // The returned task is discarded rather than awaited, so the command returns at once.
            _ = LANRITRO.License.Common.LicenseService.Default.VerifyManualAsync(Model, true);
        }, (d) => true);
    }

    internal class NewerVersionAvailableModel : ViewModelBase<FullLicense>
    {

        #region Properties
        /// <summary>
        /// For an entry assembly named Foo this gives "Foo update, new version available"; with no
        /// entry assembly, the text starts with the space.
        /// </summary>
        public string NewerVersionTitle => $"{Assembly.GetEntryAssembly()?.GetName().Name} update, new version available";
        /// <summary>
        /// Reads the newer version that the licence held in the model names.
        /// </summary>
        public string? NewerVersion => $"to version {Model.NewerVersion}";

        public bool CloseTrigger { get; set; } = false;
        #endregion

        /// <summary>
        /// The command is enabled only while a file exists at that fixed path; running it only sets
        /// CloseTrigger, which as an auto-property raises no change notification.
        /// </summary>
        public CommandBase OKCommand => new((d) => CloseTrigger = true, (d) => System.IO.File.Exists(@"C:/LANRITROUpdate/SelveriaUpdater.dll"));
    }

}
