/*
 * Drives the outputs configuration page by keeping one SwitchingOutputViewModel per switching
 * output found in the current IODD. It registers their records with an OutputsConfigurationModel
 * for asynchronous reading. Reading is switched on when the page is shown and off when it is left.
 * Device, firmware, language, role and IODD events re-scan or refresh the outputs only while the
 * page is shown.
 */
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Models;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Properties;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Prism.Events;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.ViewModels;

public class OutputsConfigurationViewModel : RegionViewModelBase
{
	private readonly IAppSettingsService settingsService;

	private readonly IEventAggregator eventAggregator;

	private readonly ILoggerFactory loggerFactory;

	private readonly ILogger logger;

	/// <summary>
	/// Set on navigation to the page and cleared on leaving; the event handlers skip scanning and
	/// refreshing while it is false.
	/// </summary>
	private bool outputsConfigurationIsNavigatedTo;

	private readonly OutputsConfigurationModel readAsyncVariablesListModel;

	public ObservableCollection<SwitchingOutputViewModel> SwitchingOutputs { get; } = new();

	public bool RoleToolTipIsVisible => this.settingsService.GetRole() != "Specialist";

	public string ToolTipRoleForSettings => Resources.IoLinkTool_ChangeRoleForSettings;
	
	public bool IsVisibleGrid => IsValidConnection();

	/// <summary>
	/// Highest output number the last scan checked. The scan keeps probing up to this number even
	/// after a gap, so outputs found earlier are removed once the IODD no longer describes them.
	/// </summary>
	private int maxNumber = 6;

	public OutputsConfigurationViewModel(IRegionManager regionManager, IConfiguration configuration, IAppSettingsService settingsService, ILoggerFactory loggerFactory,
		IEventAggregator eventAggregator) : base(regionManager)
	{
		this.settingsService = settingsService;
		this.eventAggregator = eventAggregator;
		this.loggerFactory = loggerFactory;
		logger = loggerFactory.CreateLogger(GetType().Name);
		eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(RefreshAllOutputSwitchesWithDispatcher);
		eventAggregator.GetEvent<RefreshIoddDeviceImagesAndTableEvent>().Subscribe(RefreshIodd);
		readAsyncVariablesListModel = new OutputsConfigurationModel(settingsService, loggerFactory, eventAggregator);
		readAsyncVariablesListModel.ReadAllVariablesAsync();
	}

	private void RefreshIodd((int iOVendorId, int iODeviceId) tu)
	{
		if (outputsConfigurationIsNavigatedTo)
		{
			var device = settingsService.GetDeviceOrNull();
			// Only an IODD for the connected device's vendor and device ID triggers a re-scan, but
			// grid visibility is re-evaluated for any IODD event.
			if (device != null && device.VendorID == tu.iOVendorId && device.DeviceID == tu.iODeviceId)
			{
				System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
				{
					SearchSwitchingOutputsInIodd();
				});
			}
			System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
			{
				RaisePropertyChanged(nameof(IsVisibleGrid));
			});
		}
	}

	private void RefreshAllOutputSwitchesWithDispatcher(string reason)
	{
		if (outputsConfigurationIsNavigatedTo && settingsService.GetDeviceOrNull() != null)
		{
			// A device or firmware change can alter which outputs exist, so it triggers a full
			// scan. A language or role change only re-initializes the existing outputs and
			// tooltips.
			if (reason == "Devices" || reason == "Firmware")
			{
				System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
				{
					SearchSwitchingOutputsInIodd();
				});
			}
            else if (reason == "Language" || reason == "Roles")
            {
                System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
                {
                    RefreshSwitchingOutputs();
                });
                System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
                {
                    RaisePropertyChanged(nameof(ToolTipRoleForSettings));
                });
                System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
                {
                    RaisePropertyChanged(nameof(RoleToolTipIsVisible));
                });
            }
		}
		System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
		{
			RaisePropertyChanged(nameof(IsVisibleGrid));
		});
	}

	/// <summary>
	/// Start of reading from all variables of the switching outputs if view is loaded.
	/// </summary>
	/// <param name="navigationContext">Passes the navigationContext.</param>
	public override void OnNavigatedTo(NavigationContext navigationContext)
	{
		var enUsCulture = new CultureInfo("en-US");
		var deCulture = new CultureInfo("de-DE");
		logger.LogDebug($"Change to SwitchOutputs Configuration View");
		outputsConfigurationIsNavigatedTo = true;
		if (IsValidConnection())
		{
			SearchSwitchingOutputsInIodd();
		}
		RaisePropertyChanged(nameof(IsVisibleGrid));

        // Records this page as the navigated one, with its English and German captions. The
        // toolbar's IsActive compares against the same key.
        settingsService.SetNavigatedName("IoLinkTool_OutputsConfiguration",
		Resources.ResourceManager.GetString("IoLinkTool_OutputsConfiguration", enUsCulture),
		Resources.ResourceManager.GetString("IoLinkTool_OutputsConfiguration", deCulture));

		if (readAsyncVariablesListModel != null)
		{
			readAsyncVariablesListModel.AsyncReadingShouldWorking = true;
		}
	}

	/// <summary>
	/// The grid and the scan on navigation need all three: an open connection, a device with ISDU
	/// enabled and a loaded device description.
	/// </summary>
	private bool IsValidConnection()
	{
		var device = settingsService.GetDeviceOrNull();
		bool con = settingsService.Connection;
		bool isdu = (device?.ISDUEnabled) == true;
		bool description = settingsService.GetCurrentDeviceDescriptionOrNull() != null;
		logger.LogDebug($"IsValidConnection Connection: {con} ISDUEnabled: {isdu} IODD: {description}");
		return con && isdu && description;
	}

	private void RefreshSwitchingOutputs()
	{
		foreach (var switchingOutput in SwitchingOutputs)
		{
			switchingOutput.Initialize();
		}
	}

	private void SearchSwitchingOutputsInIodd()
	{
		try
		{
			// The write lock keeps the background reader away from the record list while it is
			// cleared and refilled. The finally block releases it even if the scan throws.
			readAsyncVariablesListModel.VariableListLock.EnterWriteLock();
			readAsyncVariablesListModel.ClearRecordList();
			var exits = true;
			var no = 1;
			var description = settingsService.GetCurrentDeviceDescriptionOrNull();
			// Probing goes on while the previous number matched, or until maxNumber is reached.
			// With maxNumber 6 and outputs 1 and 2 in the IODD, numbers 3 to 6 fail and drop stale
			// items, the loop stops at 7 and maxNumber stays 6. With outputs 1 to 8 it stops at 9
			// and maxNumber becomes 8.
			while (description != null && (exits || no <= maxNumber))
			{
				var idSubstring = IoddVariablenIds.GetSubstringOfVariablenIdOfOutput(no);
				// An output counts as present when at least four IODD variables have ids starting
				// with its id substring.
				if (description.GetAllVariables().Count(v => v.id.StartsWith(idSubstring)) >= 4)
				{
					var sw = SwitchingOutputs.FirstOrDefault(sw => sw.NumberOfOutput == no);
					if (sw == null)
					{
						sw = new SwitchingOutputViewModel(no, settingsService, loggerFactory, eventAggregator);
						SwitchingOutputs.Add(sw);
					}
					sw.Initialize();
					// The status record is always read; the observed value is read only when its
					// variable resolved in the IODD.
					readAsyncVariablesListModel.SetVariableInDictionary(no, "Status", sw.VariableRecordStatus);
					if (sw.ObservedParameterItem.ObservedParameter.VariableIsOk)
					{
						readAsyncVariablesListModel.SetVariableInDictionary(no, "ObservedValue", sw.VariableRecordObservedParameter);
					}
					sw.IsVisible = true;
					exits = true;
				}
				else
				{
					exits = false;
					var item = SwitchingOutputs.FirstOrDefault(sw => sw.NumberOfOutput == no);
					if (item != null)
					{
						item.IsVisible = false;
						SwitchingOutputs.RemoveAt(SwitchingOutputs.IndexOf(item));
					}
				}
				no++;
			}
			maxNumber = no - 1;
		}
		finally
		{
			readAsyncVariablesListModel.VariableListLock.ExitWriteLock();
		}
	}

	/// <summary>
	/// If View is left the asynchronous reading is stopped.
	/// </summary>
	/// <param name="navigationContext">Passes the navigationContext.</param>
	public override void OnNavigatedFrom(NavigationContext navigationContext)
	{
		if (readAsyncVariablesListModel != null)
		{
			// Stops background reading, and clears the flag so that later device and IODD events
			// no longer re-scan the hidden page.
			readAsyncVariablesListModel.AsyncReadingShouldWorking = false;
			outputsConfigurationIsNavigatedTo = false;
			logger.LogDebug("Navigated From SwitchingOutputsConfiguration");
		}
	}
}
