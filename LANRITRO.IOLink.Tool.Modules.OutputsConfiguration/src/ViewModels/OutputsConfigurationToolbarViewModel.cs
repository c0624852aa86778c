using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Properties;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Views;
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.ViewModels;

/// <summary>
/// ViewModel SwitchingOutputSetup View in MenuBar.
/// </summary>
public class OutputsConfigurationToolbarViewModel : RegionViewModelBase, IMainMenuItemViewModel
{

    private readonly IAppSettingsService settingsService;

    /// <inheritdoc />
    public string ModuleName => Resources.IoLinkTool_OutputsConfiguration;

	/// <inheritdoc />
	public static FontAwesomeEnum IconName => FontAwesomeEnum.fa_wrench;

	public DelegateCommand NavigateCommand { get; private set; }

	/// <summary>
	/// Compared to the key the content page stores with SetNavigatedName, so both strings must stay
	/// equal.
	/// </summary>
	public bool IsActive => settingsService.GetNavigatedName() == "IoLinkTool_OutputsConfiguration";

	/// <summary>
	/// Initializes a new instance of the <see cref="OutputsConfigurationToolbarViewModel"/> class.
	/// </summary>
	/// <param name="regionManager">Passed to the <see cref="RegionViewModelBase"/> base constructor.</param>
	public OutputsConfigurationToolbarViewModel(IRegionManager regionManager, IAppSettingsService settingsService, IEventAggregator eventAggregator) : base(regionManager)
    {
        this.settingsService = settingsService;
        eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(RefreshCanNavigateToCommand);
        eventAggregator.GetEvent<RefreshIoddDeviceImagesAndTableEvent>().Subscribe(RefreshIodd);
        eventAggregator.GetEvent<RefreshNavigateCommandsEvent>().Subscribe(RefreshCmd);
        NavigateCommand = new DelegateCommand(NavigateToOutputsConfiguration, CanNavigateToOutputsConfiguration);
    }

	private void RefreshCmd(string obj)
	{
		RaisePropertyChanged(nameof(IsActive));
	}

	/// <summary>
	/// Only a description update for the currently connected device re-evaluates the command.
	/// </summary>
	private void RefreshIodd((int iOVendorId, int iODeviceId) tu)
	{
		var device = settingsService.GetDeviceOrNull();
        if (device != null && device.VendorID == tu.iOVendorId && device.DeviceID == tu.iODeviceId)
        {
            RefreshCanNavigateToCommand("NewIodd");
        }
	}

	/// <summary>
	/// Reacts on device, description or role change and sets command executablity.
	/// </summary>
	/// <param name="reason"></param>
	private void RefreshCanNavigateToCommand(string reason)
	{
		RaisePropertyChanged(nameof(ModuleName));
		// Other reasons only refresh the module name; the command's CanExecute is re-queried on
		// the UI thread.
		if (reason == "Devices" || reason == "NewIodd" || reason == "Roles")
		{
			System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
			{
				NavigateCommand.RaiseCanExecuteChanged();
			});
		}
	}

	/// <summary>
	/// Do navigation to the outputs configuration.
	/// </summary>
	private void NavigateToOutputsConfiguration()
	{
		RegionManager.RequestNavigate(RegionNames.ContentRegion, nameof(OutputsConfigurationView));
	}

    /// <summary>
	/// Verification if navigation to the outputs configuration is allowed.
	/// </summary>
    private bool CanNavigateToOutputsConfiguration()
    {
        // Navigation is allowed whenever there is no connection; with a connection, only for a
        // suitable device.
        return !this.settingsService.Connection || DeviceIsSuitableForOutputsConfiguration();
    }

    private bool DeviceIsSuitableForOutputsConfiguration()
    {
        // Requires vendor ID 1503 and ISDU enabled; a missing device gives false.
        if (this.settingsService.GetDeviceOrNull()?.VendorID == 1503)
        {
            return this.settingsService.GetDeviceOrNull()?.ISDUEnabled ?? false;
        }
        return false;
    }

    /// <summary>
    /// Gets a value indicating whether navigation is enabled for the role.
    /// </summary>
    /// <param name="role">Passes the current role.</param>
    /// <returns>Returns boolean if navigation is allowed.</returns>
    private static bool IsNavigationEnabledWithRole(string role)
    {
        return role == "Specialist";
    }
}
