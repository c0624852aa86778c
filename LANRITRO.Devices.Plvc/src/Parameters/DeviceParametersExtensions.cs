/*
 * Extension methods on parameter lists and on DeviceParameters for filtered, unique and
 * distinct-channel queries. Each returns null for any collection and predicate.
 */
using System;
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
	public static class DeviceParametersExtensions
	{
		public static List<DeviceParameter> TryWhere(this List<DeviceParameter> value, Func<DeviceParameter, bool> predicate)
		{
			return null;
		}
		public static List<DeviceParameter> TryWhere(this DeviceParameters value, Func<DeviceParameter, bool> predicate)
		{
			return null;
		}
		public static DeviceParameter TryGetUnique(this DeviceParameters value, Func<DeviceParameter, bool> predicate)
		{
			return null;
		}
		public static DeviceParameter TryGetUnique(this List<DeviceParameter> value, Func<DeviceParameter, bool> predicate)
		{
			return null;
		}
		/// <summary>
		/// Returns null even for a filled list, so callers must check the result before iterating.
		/// </summary>
		public static List<int> TryGetDistinctChannels(this List<DeviceParameter> deviceparameters)
		{
			return null;
		}
	}
}
