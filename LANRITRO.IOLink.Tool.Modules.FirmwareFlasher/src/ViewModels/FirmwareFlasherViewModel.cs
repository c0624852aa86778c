/*
 * Runs a firmware update on the connected device and shows its progress. The flasher command is
 * enabled only with an active connection, an allowed role and a device that supports updates.
 * Running it resets progress, asks for an .iolfw file, and hands the update to a background task.
 * That task blocks connection handling while it runs, reports progress through
 * CurrentProgressCallback, and sets a success or failure message. It then unblocks connection
 * handling and publishes a device status change. Device, role and language refresh events reset
 * the progress display and re-evaluate the command and tooltips.
 */
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Hardware.Interface;
using LANRITRO.IOLink.Tool.Modules.FirmwareFlasher.Properties;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static LANRITRO.IOLink.Tool.Hardware.Interface.IDevice;

namespace LANRITRO.IOLink.Tool.Modules.FirmwareFlasher.ViewModels
{
    public class FirmwareFlasherViewModel : RegionViewModelBase
    {
        private readonly IConfiguration configuration;
        private readonly IAppSettingsService settingsService;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger logger;

        public IDevice Device { get; private set; }
       

        public string TooltipRoleFirmwareFlasher { get { return Resources.IoLinkTool_ChangeRoleForFwUpdate; } }        

        private string currentProgressState;
        public string CurrentProgressState
        {
            get { return currentProgressState; }
            set { SetProperty(ref currentProgressState, value); }
        }

        private string currentProgressMessage;
        public string CurrentProgressMessage
        {
            get { return currentProgressMessage; }
            set { SetProperty(ref currentProgressMessage, value); }
        }

        private int currentProgressStatus;
        public int CurrentProgressStatus
        {
            // After a failure the catch block sets the status to 100, but with ProgressIsOk false
            // the bound value reads 0, e.g. 100 stored, 0 shown.
            get { return ProgressIsOk ? currentProgressStatus : 0; }
            set { currentProgressStatus = value; RaisePropertyChanged(nameof(CurrentProgressStatus)); }
        }               

        private bool progressIsOk = true;
        public bool ProgressIsOk 
        {
            get { return progressIsOk; }
            set { progressIsOk = value; RaisePropertyChanged(nameof(ProgressIsOk)); }
        }

        /// <summary>
        /// True whenever the role is neither Maintenance nor Specialist, so the tooltip explains
        /// why the flasher command is disabled.
        /// </summary>
        public bool RoleToolTipIsVisible
        {
            get { return !IsAllowedForRole(); }
        }

        public bool IsVisibleGrid
        {
            get { return settingsService.Connection; }
        }

        public FirmwareFlasherViewModel(IRegionManager regionManager, IConfiguration configuration, IAppSettingsService settingsService, ILoggerFactory loggerFactory, IEventAggregator eventAggregator) : base(regionManager)
        {
            this.configuration = configuration;
            this.settingsService = settingsService;
            this.eventAggregator = eventAggregator;
            this.logger = loggerFactory.CreateLogger(GetType().Name);
            // The command is stored under the "FirmwareFlasher" key so the refresh handler can
            // re-raise its CanExecute by the same key.
            this.Commands["FirmwareFlasher"] = new DelegateCommand(FirmwareFlasherCommand, CanFlasherCommand);            
            ResetProgressValues();
            eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(ResetProgressBarAndRaiseCanExecute);            
        }

        private void ResetProgressBarAndRaiseCanExecute(string reason)
        {
            // A device or role change clears any earlier result and re-checks the command, grid
            // visibility and role tooltip. A language change only re-reads the localized tooltip
            // text.
            if (reason == "Devices" || reason == "Roles")
            {
                ResetProgressValues();
                Commands["FirmwareFlasher"].RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(IsVisibleGrid));
                RaisePropertyChanged(nameof(RoleToolTipIsVisible));
            }
            else if (reason == "Language")
            {
                RaisePropertyChanged(nameof(TooltipRoleFirmwareFlasher));
            }
        }

        private void ResetProgressValues()
        {
            CurrentProgressStatus = 0;
            ProgressIsOk = true;
            CurrentProgressMessage = string.Empty;
            CurrentProgressState = null;
        }

        private bool CanFlasherCommand()
        {
            // The null check comes before SupportsFirmwareUpdate is read, so a connected state
            // with no device returns false instead of throwing.
            if (!settingsService.Connection || !IsAllowedForRole() || settingsService?.GetDeviceOrNull() == null)
                return false;

            return settingsService.GetDeviceOrNull().SupportsFirmwareUpdate;
        }

        private bool IsAllowedForRole()
        {
            return settingsService.GetRole() == "Maintenance" || settingsService.GetRole() == "Specialist";
        }
        
        /// <summary>
        /// Progress callback from the device. A null event only updates the percentage.
        /// AlreadyUpToDate sets the message that FlasherAsync later checks, so "already up to
        /// date" is not replaced by the success text.
        /// </summary>
        private void CurrentProgressCallback(int prozent, UpdateFirmwareEvent? updateEvent)
        {
            CurrentProgressStatus = prozent;
            if (updateEvent != null)
            {
                if (updateEvent == UpdateFirmwareEvent.AlreadyUpToDate)
                {
                    CurrentProgressMessage = Resources.IoLinkTool_FirmwareAlreadyUpToDate;
                    CurrentProgressState = "ReadOnly";
                    
                    logger.LogDebug(CurrentProgressMessage);
                }
                else
                {
                    // Any other event clears the message, so FlasherAsync still writes its success
                    // text when the update ends.
                    CurrentProgressMessage = string.Empty;
                    CurrentProgressState = null;
                }
            }           
        }

        private void FirmwareFlasherCommand()
        {
            // Clears the previous message first, because FlasherAsync only sets the success text
            // when the message is empty.
            ResetProgressValues();

            Device = settingsService.GetDeviceOrNull();
            // The command's CanExecute already required a non-null device, so this re-reads the
            // device that was checked there.
            if (!Device.SupportsFirmwareUpdate)
            {
                logger.LogError("Hardware does NOT support Firmware Update");
                return;
            }

            //Get fileName of firmware file
            string firmwareFileExtension = "iolfw";
            string firmwareFileFilter = "Firmware files (*.iolfw)| *.iolfw";
            string fileName = DialogHelper.GetReadFileNameOrNullByDialog("Select Firmware File", firmwareFileExtension, firmwareFileFilter);
            // A cancelled dialog gives a null or empty name, which is reported as "no firmware
            // file" and stops the flow.
            if (string.IsNullOrEmpty(fileName))
            {
                CurrentProgressMessage = Resources.IoLinkTool_NoFirmwareFile;
                CurrentProgressState = "Error";
                // The confirmation dialog is started but not awaited, so the method returns while
                // it is still open.
                DialogHelper.MessageDialogConfirmAsync(Resources.IoLinkTool_FirmwareDP, CurrentProgressMessage).ConfigureAwait(false);
                logger.LogError(CurrentProgressMessage + "  " + fileName);                
                return;
            }            
            // FlasherAsync is async void, so this call returns as soon as the background task has
            // started, and its errors are handled only inside that task.
            FlasherAsync(fileName, CurrentProgressCallback);

        }

        private async void FlasherAsync(string fileName, ReportProgressCallback callback)
        {
            // The task is built cold and started explicitly below, so the update runs on a
            // thread-pool thread and not on the UI thread.
            Task t = new Task(() =>
            {
                try
                {
                    logger.LogDebug($"Try Firmware Update {fileName}");
                    // Connection handling stays blocked for the whole update and is released again
                    // in the finally block, whether the update succeeds or fails.
                    settingsService.ConnectionHandlingIsNotBlockked = false;
                    Device.UpdateFirmware(fileName, callback, false);
                    ProgressIsOk = true;
                    // An empty message means no AlreadyUpToDate event arrived, so the success text
                    // is shown. Otherwise the "already up to date" text is kept.
                    if (string.IsNullOrEmpty(CurrentProgressMessage))
                    {
                        CurrentProgressMessage = Resources.IoLinkTool_FirmwareUpdateSuccessful;
                        CurrentProgressState = "ReadOnly";
                    }
                    logger.LogDebug($"Firmware Update {fileName} is ok!");
                }
                catch (Exception ex)
                {
                    ProgressIsOk = false;
                    CurrentProgressStatus = 100;
                    logger.LogError($"Firmware Update: (message from HW-Interface: {ex.Message} )");
                    // The dialog text combines the wrong-file hint with the exception message,
                    // while the panel only shows the generic failure text.
                    string message = $"{Resources.IoLinkTool_WrongFirmwareFile}\n( {Resources.IoLinkTool_MessageFromHWInterfaceDP} {ex.Message})";

                    CurrentProgressMessage = Resources.IoLinkTool_FirmwareUpdateFailed;
                    CurrentProgressState = "Error";
                    // The dialog has to be opened on the UI thread. The awaitable returned from
                    // the lambda is dropped, so the worker thread does not wait for the user.
                    Application.Current?.Dispatcher?.Invoke(() =>
                    {
                        return DialogHelper.MessageDialogConfirmAsync(Resources.IoLinkTool_FirmwareDP, message).ConfigureAwait(false);
                    });
                }
                finally
                {
                    logger.LogDebug("Event: CurrentDeviceStatusChanges will be  published");
                    settingsService.ConnectionHandlingIsNotBlockked = true;
                    // Published after the flag is reset, so listeners see connection handling
                    // enabled again; the payload "Firmware" names the source.
                    eventAggregator.GetEvent<CurrentDeviceStatusChanges>().Publish("Firmware");
                }
            });
            t.Start();
            await t;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Both cultures are passed so the navigated name is stored with its English and German
            // texts next to the resource key.
            var enUs = new CultureInfo("en-US");
            var deDe = new CultureInfo("de-DE");

            Device = settingsService.GetDeviceOrNull();
            logger.LogDebug("Change to Firmware View");
            // The key "IoLinkTool_Firmware" is what the toolbar view model's IsActive compares
            // against.
            settingsService.SetNavigatedName("IoLinkTool_Firmware",
                                              Resources.ResourceManager.GetString("IoLinkTool_Firmware", enUs),
                                              Resources.ResourceManager.GetString("IoLinkTool_Firmware", deDe));
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
    }
}
