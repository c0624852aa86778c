using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LANRITRO.IOLink.IODDReader;
using LANRITRO.IOLink.Tool.Modules.Parameterise.Models;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Models;

/// <summary>
/// Published for each variable of an output whose value was read anew: the output's number, the
/// variable's role ("Status", "ObservedValue") and its record.
/// </summary>
public class SetVariableValueEvent : PubSubEvent<(int Number, string Reason, IoddVariableRecord Record)>
{
}

/// <summary>
/// Reads the variables of the switching outputs from the device in the background, every 800 ms
/// while reading should work and a device is connected.
/// </summary>
public class OutputsConfigurationModel
{
	private readonly IAppSettingsService settingsService;
	private readonly IEventAggregator eventAggregator;
	private readonly ILogger logger;
	private readonly Dictionary<(int Number, string Reason), IoddVariableRecord> variables = new();

	public OutputsConfigurationModel(IAppSettingsService settingsService, ILoggerFactory loggerFactory, IEventAggregator eventAggregator)
	{
		this.settingsService = settingsService;
		this.eventAggregator = eventAggregator;
		logger = loggerFactory.CreateLogger(GetType().Name);
	}

	/// <summary>
	/// The reader holds it for reading while it reads the variables; whoever changes them holds it
	/// for writing.
	/// </summary>
	public ReaderWriterLockSlim VariableListLock { get; } = new();

	/// <summary>Reading pauses while this is false; the loop keeps running.</summary>
	public bool AsyncReadingShouldWorking { get; set; }

	public void ClearRecordList() => variables.Clear();

	public void SetVariableInDictionary(int number, string reason, IoddVariableRecord record) => variables[(number, reason)] = record;

	/// <summary>The loop never ends, so the returned task never completes.</summary>
	public async void ReadAllVariablesAsync()
	{
		await Task.Run(() =>
		{
			while (true)
			{
				if (settingsService.Connection && AsyncReadingShouldWorking)
				{
					// Published outside the locks, as the subscribers hand on to the UI thread.
					foreach (var changed in ReadChangedVariables())
						eventAggregator.GetEvent<SetVariableValueEvent>().Publish(changed);
				}
				Thread.Sleep(800);
			}
		});
	}

	private List<(int, string, IoddVariableRecord)> ReadChangedVariables()
	{
		var changed = new List<(int, string, IoddVariableRecord)>();
		VariableListLock.EnterReadLock();
		try
		{
			foreach (var ((number, reason), record) in variables)
			{
				try
				{
					settingsService.ActualizeLock.EnterWriteLock();
					var value = new ParameterRecordModel { ParRecord = record }.ReadValueWithDataType(settingsService.GetDeviceOrNull());
					if (!Equals(record.ParameterValue, value))
					{
						record.ParameterValue = value;
						changed.Add((number, reason, record));
					}
				}
				catch (Exception e)
				{
					logger.LogDebug($"Output {number} {reason} ({record.ParameterId}) not read: {e.Message}");
				}
				finally
				{
					settingsService.ActualizeLock.ExitWriteLock();
				}
			}
		}
		finally
		{
			VariableListLock.ExitReadLock();
		}
		return changed;
	}
}
