/*
 * Starts a Set chain on a new empty dictionary; a null value leaves it empty.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace LANRITRO.Base
{
	public static class Dictionary
	{
		[DebuggerStepThrough]
		public static Dictionary<string, object> Set(string key, object value)
		{
			return DictionaryExtensions.Set(new Dictionary<string, object>(), key, value);
		}
	}
}
