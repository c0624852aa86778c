/*
 * Holds one parameter group: a key name plus English and German display names, all freely settable
 * strings. Outside the class, instances come only from FromDictionary, which reads three fixed
 * keys from a configuration dictionary. DeviceParamGroups calls it once per dictionary while
 * loading.
 */
using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.Base;

namespace LANRITRO.Devices.Plvc.Parameters
{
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
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		public string DisplayNameEnUs
		{
			get
			{
				return displayNameEnUs;
			}

			set
			{
				displayNameEnUs = value;
			}
		}

		public string DisplayNameDeDe
		{
			get
			{
				return displayNameDeDe;
			}

			set
			{
				displayNameDeDe = value;
			}
		}

		/// <summary>
		/// Private, so callers must go through FromDictionary; both display names default to null.
		/// </summary>
		private DeviceParamGroup(string name, string displayNameEnUs = null, string displayNameDeDe = null)
		{
			this.name = name;
			this.displayNameEnUs = displayNameEnUs;
			this.displayNameDeDe = displayNameDeDe;
		}

		/// <summary>
		/// Reads the group name and both display names using the keys in Key.
		/// </summary>
		public static DeviceParamGroup FromDictionary(Dictionary<string, object> dict)
		{
			// A value that is not a string becomes null through the as cast rather than throwing.
			return new DeviceParamGroup(dict.Get(Key.ParamGroup) as string, dict.Get(Key.EN_US) as string, dict.Get(Key.DE_DE) as string);
		}
		/// <summary>
		/// Keys looked up in the configuration dictionary; the fields are static but not readonly.
		/// </summary>
		private static class Key
		{
			public static string DE_DE = "DisplayDeDe";
			public static string EN_US = "DisplayEnUs";
			public static string ParamGroup = "ParamGroup";
		}
	}
}
