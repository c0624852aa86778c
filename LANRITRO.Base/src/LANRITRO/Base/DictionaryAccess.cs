using System.Collections.Generic;

namespace LANRITRO.Base
{
	/// <summary>
	/// Put and Get for string-keyed value maps: Put adds or replaces (null values included), Get
	/// gives null for a missing key.
	/// </summary>
	public static class DictionaryAccess
	{
		public static Dictionary<string, object> Put(this Dictionary<string, object> dict, string key, object value)
		{
			dict[key] = value;
			return dict;
		}

		public static object Get(this Dictionary<string, object> dict, string key)
		{
			return dict.TryGetValue(key, out object value) ? value : null;
		}
	}
}
