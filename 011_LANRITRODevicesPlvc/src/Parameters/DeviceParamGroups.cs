using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.Base.Interfaces;
using LANRITRO.Configuration;

namespace LANRITRO.Devices.Plvc.Parameters
{
	/// <summary>
	/// Collection of parameter groups loaded from configuration through ParameterBase.
	/// </summary>
	[DebuggerDisplay("Count = {list.Count}")]
	public class DeviceParamGroups : ParameterBase
	{
		private readonly List<DeviceParamGroup> list;

		public DeviceParamGroups()
		{
		}

		/// <summary>
		/// Accepts every object, so group entries are never filtered here.
		/// </summary>
		protected override bool IsValid(object o)
		{
			return true;
		}

		protected override object GetInstance(Dictionary<string, object> dict)
		{
			return null;
		}

		protected override bool Add(object o)
		{
			return true;
		}

		protected override void Sort()
		{
		}

		public bool Add(DeviceParamGroup deviceParamGroup)
		{
			return true;
		}
		public bool Add(List<DeviceParamGroup> list)
		{
			return true;
		}
		/// <summary>
		/// Returns null for any name, so callers must handle a missing group.
		/// </summary>
		public DeviceParamGroup GetByName(string name)
		{
			return null;
		}
		/// <summary>
		/// Null is returned, not an empty list.
		/// </summary>
		public List<string> GetDistinctNames()
		{
			return null;
		}
		public List<DeviceParamGroup> Get()
		{
			return null;
		}
	}
}
