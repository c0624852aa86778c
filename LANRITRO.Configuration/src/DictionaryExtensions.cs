using System.Collections.Generic;

namespace LANRITRO.Configuration
{
	public static class DictionaryExtensions
	{
		/// <summary>
		/// The value under key as text; null when the key is missing or its value is null.
		/// </summary>
		public static string TryGetValue(this Dictionary<string, object> dict, string key)
		{
			return dict.TryGetValue(key, out object value) ? value?.ToString() : null;
		}
	}
}
