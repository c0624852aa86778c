/*
 * Exposes one switching output's observed parameter record to bindings, backed by an
 * ObservedParameterModel created in the constructor. Setters write straight into the model's
 * record and then re-announce the derived name, validity and type flag, because all of them are
 * computed from that same record. A SetVariableValueEvent subscription re-announces the value on
 * the UI thread when a fresh observed value arrives for this output's number.
 */
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Models;
using LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Properties;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.ViewModels;

public class ObservedParameterViewModel : ViewModelBase
{
    private readonly ILogger logger;

    private ObservedParameterModel model;

    private int numberOfOutput;

    public ObservedParameterModel Model
    {
        get => model;
        set => SetProperty(ref model, value);
    }

    public bool VariableIsOk
    {
        get => model.VariableIsOk;
        set
        {
            model.VariableIsOk = value;
            RaisePropertyChanged(nameof(VariableIsOk));
            RaisePropertyChanged(nameof(NameParameter));
            RaisePropertyChanged(nameof(ParameterIsNumber));
        }
    }

    /// <summary>
    /// Output number that RefreshValue matches against the Number field of each
    /// SetVariableValueEvent payload.
    /// </summary>
    public int NumberOfOutput
    {
        get => numberOfOutput;
        set
        {
            numberOfOutput = value;
            RaisePropertyChanged(nameof(NumberOfOutput));
            RaisePropertyChanged(nameof(IndexParameter));
            RaisePropertyChanged(nameof(NameParameter));
            RaisePropertyChanged(nameof(VariableIsOk));
            RaisePropertyChanged(nameof(ParameterIsNumber));
        }
    }

    /// <summary>
    /// While the model reports no valid IODD variable, a localized error text replaces the record's
    /// parameter name.
    /// </summary>
    public string NameParameter => !model.VariableIsOk ? Resources.IoLinkTool_ErrorNoIoddVariable : model.RecordModel.ParameterName;

	public ushort IndexParameter
	{
		get => model.RecordModel.Index;
		// A new index, like a new subindex, points the record at another variable, so the name,
		// validity and type flag are announced as changed too.
		set
		{
			model.RecordModel.Index = value;
            RaisePropertyChanged(nameof(IndexParameter));
            RaisePropertyChanged(nameof(NameParameter));
            RaisePropertyChanged(nameof(VariableIsOk));
            RaisePropertyChanged(nameof(ParameterIsNumber));
        }
	}

	public byte SubindexParameter
	{
		get => model.RecordModel.Subindex;
		set
		{
			model.RecordModel.Subindex = value;
			RaisePropertyChanged(nameof(SubindexParameter));
			RaisePropertyChanged(nameof(NameParameter));
			RaisePropertyChanged(nameof(VariableIsOk));
			RaisePropertyChanged(nameof(ParameterIsNumber));
		}
	}

	public object ValueParameter
	{
		get => model.RecordModel.ParameterValue;
		set
		{
			model.RecordModel.ParameterValue = value;
			RaisePropertyChanged(nameof(ValueParameter));
            RaisePropertyChanged(nameof(NumberOfOutput));
			RaisePropertyChanged(nameof(VariableIsOk));
			RaisePropertyChanged(nameof(NameParameter));
			RaisePropertyChanged(nameof(ParameterIsNumber));
		}
	}

	/// <summary>
	/// Null when the record has no data type name; otherwise a case-insensitive substring test, so
	/// "UIntegerT" gives true and "Float32T" gives false.
	/// </summary>
	public bool? ParameterIsNumber => model.RecordModel.ParameterDataTypeName?.ToLower()?.Contains("integer");

	public ObservedParameterViewModel(int no, IAppSettingsService settingsService, ILoggerFactory loggerFactory, IEventAggregator eventAggregator)
    {
        logger = loggerFactory.CreateLogger(GetType().Name);
        NumberOfOutput = no;
        Model = new ObservedParameterModel(settingsService, loggerFactory);
        eventAggregator.GetEvent<SetVariableValueEvent>().Subscribe(RefreshValue);
    }

    public void RefreshValue((int Number, string Reason, IoddVariableRecord Record) recTuple)
    {
        if (NumberOfOutput == recTuple.Number && recTuple.Reason == "ObservedValue")
        {
            // The dispatcher call moves the notification onto the UI thread; with no running
            // application or dispatcher, the null-conditional calls skip it.
            System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
            {
                RaisePropertyChanged(nameof(ValueParameter));
            });
        }
    }
}
