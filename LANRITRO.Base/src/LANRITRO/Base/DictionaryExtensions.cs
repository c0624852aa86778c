/*
 * Adds or overwrites a key and returns the same dictionary for chaining; a null dictionary or null
 * value changes nothing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.Parser.Base;

namespace LANRITRO.Base
{
	public static class DictionaryExtensions
	{
		[DebuggerStepThrough]
		public static Dictionary<string, object> Set(this Dictionary<string, object> dict, string key, object value)
		{
			if (dict != null && value != null)
			{
				if (dict.ContainsKey(key))
					dict[key] = value;
				else
					dict.Add(key, value);
			}
			return dict;
		}
	}
}
