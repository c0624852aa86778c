/*
 * Toolbar and menu entry for firmware flashing: its command navigates the content region to the
 * firmware flasher view and is enabled only for the Specialist and Maintenance roles. Two
 * aggregator events drive refreshes. A commands-and-table refresh re-raises ModuleName so the
 * localized text updates, and on reason "Roles" it re-evaluates the command. A navigate refresh
 * re-raises IsActive, which compares the stored navigated name with the key the flasher view
 * stores when it is shown.
 */
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.FirmwareFlasher.Properties;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System.Windows;

namespace LANRITRO.IOLink.Tool.Modules.FirmwareFlasher.ViewModels
{
    public class FirmwareFlasherToolbarViewModel : RegionViewModelBase, IMainMenuItemViewModel
    {
        private const int FlasherIconCode = 0xF339;

        private readonly IAppSettingsService settingsService;

        public DelegateCommand NavigateCommand { get; private set; }
        public string ModuleName                { get { return Resources.IoLinkTool_Firmware; } }
        public static FontAwesomeEnum IconName  { get { return (FontAwesomeEnum)FlasherIconCode; } }

        /// <summary>
        /// Matches the key passed to SetNavigatedName in FirmwareFlasherViewModel.OnNavigatedTo, so
        /// the entry is active while that view is displayed.
        /// </summary>
        public bool IsActive                    { get { return settingsService.GetNavigatedName() == "IoLinkTool_Firmware"; } }

        public FirmwareFlasherToolbarViewModel(IRegionManager regionManager, IAppSettingsService settingsService, IEventAggregator eventAggregator) : base(regionManager)
        {
            this.settingsService = settingsService;
            eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(RefreshCanNavigateToCommand);
            eventAggregator.GetEvent<RefreshNavigateCommandsEvent>().Subscribe(RefreshCmd);
            NavigateCommand = new DelegateCommand(NavigateToFirmwareFlasher, CanNavigateToFirmware);
        }

        private void RefreshCmd(string obj)
        {
            RaisePropertyChanged("IsActive");
        }

        private void RefreshCanNavigateToCommand(string reason)
        {
            RaisePropertyChanged("ModuleName");

            if (reason == "Roles")
            {
                // CanExecuteChanged is raised through the UI dispatcher; when there is no current
                // Application or dispatcher, nothing is raised.
                Application.Current?.Dispatcher?.Invoke(() => { NavigateCommand.RaiseCanExecuteChanged(); });
            }
        }

        private void NavigateToFirmwareFlasher()
        {
            RegionManager.RequestNavigate(RegionNames.ContentRegion, nameof(Views.FirmwareFlasherView));
        }

        private bool CanNavigateToFirmware()
        {
            return IsNavigationEnabledWithRole(settingsService.GetRole());
        }

        private static bool IsNavigationEnabledWithRole(string role)
        {
            // Exact, case-sensitive match, so a null or any other role disables navigation; the
            // flasher view model applies the same two roles.
            return role == "Specialist" || role == "Maintenance";
        }
    }
}
