using System.Collections.Generic;
using System.Diagnostics;

namespace LANRITRO.Devices.Plvc.Parameters
{
	/// <summary>
	/// Parameter group with a key name and English and German display names, built from a
	/// configuration dictionary.
	/// </summary>
	[DebuggerDisplay("{Name}")]
	public sealed class DeviceParamGroup : IHasDisplayNameDeDe, IHasDisplayNameEnUs
	{
		private string displayNameEnUs;
		private string displayNameDeDe;
		private string name;

		public string Name
		{
			get
			{
				return null;
			}
			set
			{
			}
		}
		
		public string DisplayNameEnUs
		{
			get
			{
				return null;
			}

			set
			{
			}
		}

		public string DisplayNameDeDe
		{
			get
			{
				return null;
			}

			set
			{
			}
		}

		/// <summary>
		/// The constructor is private, so instances come only from FromDictionary.
		/// </summary>
		private DeviceParamGroup(string name, string displayNameEnUs = null, string displayNameDeDe = null)
		{
		}

		/// <summary>
		/// Reads the group name and both display names using the keys in Key; the result here is
		/// always null.
		/// </summary>
		public static DeviceParamGroup FromDictionary(Dictionary<string, object> dict)
		{
			return null;
		}
		/// <summary>
		/// Dictionary key names; these must match the configuration source exactly.
		/// </summary>
		private static class Key
		{
			public static string DE_DE = "DisplayDeDe";
			public static string EN_US = "DisplayEnUs";
			public static string ParamGroup = "ParamGroup";
		}
	}
}
