using System;
using System.Collections.Generic;

namespace LANRITRO.Devices
{
	/// <summary>
	/// The last error a device met.
	/// </summary>
	public enum DeviceError
	{
		NoError,
		/// <summary> No answer within the time allowed. </summary>
		Timeout,
		/// <summary> The device refused or the answer did not fit the request. </summary>
		Communication,
		/// <summary> A value to write lies outside the parameter's limits. </summary>
		Range,
		/// <summary> The device type could not be told. </summary>
		Identification,
	}

	/// <summary>
	/// Contract for one hydraulic valve controller; extends IDevice with traffic counters, incoming
	/// data, status changes and device commands.
	/// </summary>
	public interface IDevicePlvc : IDevice
	{
		event EventHandler DataCounterRxChanged;

		event EventHandler DataCounterTxChanged;

		event EventHandler DataInEvent;

		event EventHandler MessageCounterRxChanged;

		event EventHandler MessageCounterTxChanged;

		event EventHandler StatusChanged;

		byte DeviceIndex
		{
			get;
		}

		string IdIoEndPoint
		{
			get;
		}

		string Type
		{
			get;
		}

		/// <summary>
		/// Shaped as an EventHandler so it can be subscribed directly to another object's event.
		/// </summary>
		void DataOut(object sender, EventArgs e);

		void DataOutClear();

		void DeviceDataClear();

		void DisableCyclicDeviceIdentification();

		void DisableDataInEventReception();

		void DisablePlcProgramExecution();

		void EnableCyclicDeviceIdentification();

		void EnableDataInEventReception();

		void EnablePlcProgramExecution();

		void Identify(string sender);

		void IdentifyStop(string sender);

		/// <summary>
		/// The read speed is nullable, so callers may omit it.
		/// </summary>
		void ReadPeriodicStart(List<string> paramnames, int? speed);

		void ReadPeriodicStop();

		void Reset();

		void ResetHard();

		void ResetSoft();

		void SaveToEeprom();

		void SendRawData(List<Tuple<string, object>> tuples);

		void SetDeviceDatumTimeoutInMs(string paramName, int timeout);

		void SetDeviceDatumUpdateOnInvalid(string sender, string paramName, bool updateOnInvalid);

		/// <summary>
		/// Takes a short raw value, while the computed variant below accepts any object.
		/// </summary>
		void SetDeviceDatumValue(string paramName, short value);

		void SetDeviceDatumValueComputed(string paramName, object value);

		void StopTerminal();

		/// <summary>
		/// Ready once protocol, data processor and end point run.
		/// </summary>
		bool Ready
		{
			get;
		}

		DeviceError Error
		{
			get;
			set;
		}
	}
}

namespace LANRITRO.Devices.Interfaces.Plvc
{
	/// <summary>
	/// The converter contract under the name the PLVC converters use; every such converter is
	/// also a LANRITRO.Devices.IValueConverter, which DeviceDatum holds.
	/// </summary>
	public interface IValueConverter : LANRITRO.Devices.IValueConverter
	{
	}
}
