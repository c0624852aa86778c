using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Models;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.ViewModels;

/// <summary>The observed parameter of a switching output, as its row shows it.</summary>
public record ObservedParameterItem(ObservedParameterViewModel ObservedParameter);

/// <summary>
/// One switching output of the device: its status and the value it observes, read in the
/// background from the variables its IODD names.
/// </summary>
public class SwitchingOutputViewModel : ViewModelBase
{
	private readonly IAppSettingsService settingsService;

	private bool isVisible;

	public SwitchingOutputViewModel(int no, IAppSettingsService settingsService, ILoggerFactory loggerFactory, IEventAggregator eventAggregator)
	{
		this.settingsService = settingsService;
		NumberOfOutput = no;
		ObservedParameterItem = new ObservedParameterItem(new ObservedParameterViewModel(no, settingsService, loggerFactory, eventAggregator));
		eventAggregator.GetEvent<SetVariableValueEvent>().Subscribe(RefreshStatus);
	}

	public int NumberOfOutput { get; }

	public bool IsVisible
	{
		get => isVisible;
		set => SetProperty(ref isVisible, value);
	}

	public ObservedParameterItem ObservedParameterItem { get; }

	public IoddVariableRecord VariableRecordStatus { get; } = new();

	public IoddVariableRecord VariableRecordObservedParameter => ObservedParameterItem.ObservedParameter.Model.RecordModel;

	public object ValueStatus => VariableRecordStatus.ParameterValue;

	/// <summary>Takes the output's variables from the IODD of the current device, in its language.</summary>
	public void Initialize()
	{
		var description = settingsService.GetCurrentDeviceDescriptionOrNull();
		if (description != null)
		{
			VariableRecordStatus.InitializeWithId(description, IoddVariablenIds.GetVariablenIdOfOutput(NumberOfOutput, "Status"));
		}
		var observedParameter = ObservedParameterItem.ObservedParameter;
		observedParameter.Model.Initialize(NumberOfOutput);
		observedParameter.VariableIsOk = observedParameter.Model.VariableIsOk;
	}

	private void RefreshStatus((int Number, string Reason, IoddVariableRecord Record) recTuple)
	{
		if (NumberOfOutput == recTuple.Number && recTuple.Reason == "Status")
		{
			System.Windows.Application.Current?.Dispatcher?.Invoke(() => RaisePropertyChanged(nameof(ValueStatus)));
		}
	}
}
