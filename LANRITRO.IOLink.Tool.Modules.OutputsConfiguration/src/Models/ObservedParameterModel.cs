using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Models;

/// <summary>
/// The value a switching output observes: its IODD variable, and whether the IODD holds it.
/// </summary>
public class ObservedParameterModel
{
	private readonly IAppSettingsService settingsService;
	private readonly ILogger logger;

	public ObservedParameterModel(IAppSettingsService settingsService, ILoggerFactory loggerFactory)
	{
		this.settingsService = settingsService;
		logger = loggerFactory.CreateLogger(GetType().Name);
	}

	public IoddVariableRecord RecordModel { get; } = new();

	public bool VariableIsOk { get; set; }

	/// <summary>Takes the observed value variable of output no from the IODD of the current device.</summary>
	public void Initialize(int no)
	{
		var description = settingsService.GetCurrentDeviceDescriptionOrNull();
		VariableIsOk = description != null && RecordModel.InitializeWithId(description, IoddVariablenIds.GetVariablenIdOfOutput(no, "ObservedValue"));
		logger.LogDebug($"Observed value of output {no}: {(VariableIsOk ? RecordModel.ParameterId : "none")}");
	}
}
