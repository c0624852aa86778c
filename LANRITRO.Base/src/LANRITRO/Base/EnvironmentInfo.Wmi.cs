using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;

namespace LANRITRO.Base
{
	public static partial class EnvironmentInfo
	{
		/// <summary>
		/// Key names of the WMI results. A requested key is a path "Class.Property", and the
		/// wildcard stands for any run of characters in it, so "Win32_OperatingSystem.*" asks for
		/// every property.
		/// </summary>
		public static class Constants
		{
			public const string Wildcard = "*";
			public const string Win32_OperatingSystemKey = "Win32_OperatingSystem";
			public const string Win32_ComputerSystemKey = "Win32_ComputerSystem";
			public const string WmiObjectKey = "WmiObject";
			public const string CLASSKey = "__CLASS";
			public const string DERIVATIONKey = "__DERIVATION";
			public const string GENUSKey = "__GENUS";
			public const string NAMESPACEKey = "__NAMESPACE";
			public const string PROPERTY_COUNTKey = "__PROPERTY_COUNT";
			public const string SERVERKey = "__SERVER";
			public const string SUPERCLASSKey = "__SUPERCLASS";
		}

		/// <summary>
		/// WMI namespaces the queries run in; ToString gives the path a searcher takes.
		/// </summary>
		public sealed class WmiScope
		{
			public static readonly WmiScope CIMv2 = new WmiScope(@"root\CIMV2");

			private readonly string path;

			private WmiScope(string path)
			{
				this.path = path;
			}

			public override string ToString() => path;
		}

		/// <summary>
		/// Puts the class name before each key that lacks it; no keys at all ask for every
		/// property.
		/// </summary>
		private static IEnumerable<string> AutoAddPrefix(string prefix, params string[] keys)
		{
			if (keys == null || keys.Length == 0)
				keys = new[] { Constants.Wildcard };

			return keys.Select(k => k.StartsWith(prefix + ".") ? k : prefix + "." + k);
		}

		/// <summary>
		/// Keeps the entries whose path is asked for in keysToLook, and the levels on the way to
		/// them; with recursive those levels (dictionaries or lists of them) are cleaned in turn.
		/// Keys in keysToSkip are dropped at every level.
		/// </summary>
		private static Dictionary<string, object> CleanUnwantedKeys(Dictionary<string, object> dict, List<string> keysToLook, bool recursive, List<string> keysToSkip, string path = null)
		{
			var result = new Dictionary<string, object>();

			foreach (var kvp in dict.Where(t => !keysToSkip.Contains(t.Key)))
			{
				// A key that already carries its class name, as "Win32_OperatingSystem.LocalDateTime"
				// read by name in GetData, is its own path.
				string keyPath = path == null || kvp.Key.StartsWith(path + ".") ? kvp.Key : path + "." + kvp.Key;

				if (keysToLook.Any(k => IsMatch(keyPath, k)))
					result[kvp.Key] = kvp.Value;
				else if (recursive && keysToLook.Any(k => k.StartsWith(keyPath + ".")))
				{
					if (kvp.Value is Dictionary<string, object> level)
						result[kvp.Key] = CleanUnwantedKeys(level, keysToLook, recursive, keysToSkip, keyPath);
					else if (kvp.Value is IEnumerable<Dictionary<string, object>> levels)
						result[kvp.Key] = levels.Select(t => CleanUnwantedKeys(t, keysToLook, recursive, keysToSkip, keyPath)).ToList();
				}
			}

			return result;
		}

		private static bool IsMatch(string keyPath, string keyToLook)
			=> Regex.IsMatch(keyPath, "^" + Regex.Escape(keyToLook).Replace(Regex.Escape(Constants.Wildcard), ".*") + "$");

		/// <summary>
		/// A kept level whose key is itself the wildcard is merged into the level above it, so
		/// its entries stand beside their siblings.
		/// </summary>
		private static Dictionary<string, object> ExpandWildcards(Dictionary<string, object> dict, string wildcard)
		{
			foreach (var key in dict.Keys.ToList())
			{
				if (dict[key] is Dictionary<string, object> level)
					ExpandWildcards(level, wildcard);
				else if (dict[key] is IEnumerable<Dictionary<string, object>> levels)
					foreach (var t in levels)
						ExpandWildcards(t, wildcard);
			}

			if (dict.TryGetValue(wildcard, out object value) && value is Dictionary<string, object> expanded)
			{
				dict.Remove(wildcard);
				foreach (var kvp in expanded)
					dict.Set(kvp.Key, kvp.Value);
			}

			return dict;
		}

		/// <summary>
		/// Copies every property and system property of the object; null values are left out.
		/// </summary>
		private static void AddManagementObjectProperties(Dictionary<string, object> dict, ManagementObject managementObject)
		{
			foreach (PropertyData property in managementObject.Properties)
				dict.Set(property.Name, property.Value);
			foreach (PropertyData property in managementObject.SystemProperties)
				dict.Set(property.Name, property.Value);
		}

		/// <summary>
		/// Copies the named properties. A key "Class.Property" is read only from an object of that
		/// class and is stored under the full key; a property the object lacks is passed over.
		/// </summary>
		private static void AddManagementObjectProperties(Dictionary<string, object> dict, ManagementObject managementObject, params string[] keys)
		{
			foreach (string key in keys)
			{
				string property = key;
				int dot = key.IndexOf('.');
				if (dot >= 0)
				{
					if (key.Substring(0, dot) != managementObject.ClassPath.ClassName)
						continue;
					property = key.Substring(dot + 1);
				}

				try
				{
					dict.Set(key, managementObject[property]);
				}
				catch (ManagementException)
				{
				}
			}
		}
	}
}
