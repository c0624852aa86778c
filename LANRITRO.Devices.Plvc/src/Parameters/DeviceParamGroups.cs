/*
 * Collects DeviceParamGroup objects loaded from configuration. The ParameterBase hooks turn each
 * dictionary into a group and store it: GetInstance builds it and Add keeps it. IsValid accepts
 * every object, and Sort leaves insertion order untouched. Name lookup returns the first match,
 * and Get hands out a copy of the list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LANRITRO.Base.Interfaces;
using LANRITRO.Configuration;

namespace LANRITRO.Devices.Plvc.Parameters
{
	[DebuggerDisplay("Count = {list.Count}")]
	public class DeviceParamGroups : ParameterBase
	{
		private readonly List<DeviceParamGroup> list;

		public DeviceParamGroups()
		{
			list = new List<DeviceParamGroup>();
		}

		protected override bool IsValid(object o)
		{
			return true;
		}

		protected override object GetInstance(Dictionary<string, object> dict)
		{
			return DeviceParamGroup.FromDictionary(dict);
		}

		protected override bool Add(object o)
		{
			// An object that is not a group becomes null, so the typed Add refuses it and returns
			// false.
			return Add(o as DeviceParamGroup);
		}

		protected override void Sort()
		{
		}

		public bool Add(DeviceParamGroup deviceParamGroup)
		{
			if (deviceParamGroup == null)
				return false;
			list.Add(deviceParamGroup);
			return true;
		}
		public bool Add(List<DeviceParamGroup> list)
		{
			// All stops at the first null entry, so earlier groups stay added and later ones are
			// skipped. A null list adds nothing.
			return list != null && list.All(Add);
		}
		/// <summary>
		/// Returns null for an unknown name, so callers must handle a missing group.
		/// </summary>
		public DeviceParamGroup GetByName(string name)
		{
			// Duplicate names are kept, and only the earliest added group is found.
			return list.FirstOrDefault(p => p.Name == name);
		}
		public List<string> GetDistinctNames()
		{
			return list.Select(p => p.Name).Distinct().ToList();
		}
		public List<DeviceParamGroup> Get()
		{
			// Copy of the list, so callers can't change the collection, though the group objects
			// are shared.
			return new List<DeviceParamGroup>(list);
		}

		public static DeviceParamGroups GetDeviceParamGroups(List<DeviceParamGroup> deviceParamGroups)
		{
			var instance = new DeviceParamGroups();
			// Add's result is dropped, so a null list gives an empty collection.
			instance.Add(deviceParamGroups);
			return instance;
		}
	}
}
