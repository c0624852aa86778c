using System.Collections.Generic;

namespace LANRITRO.Base
{
	/// <summary>
	/// One instance per key, made when first asked for: e.g. a controller's view model, so a screen
	/// opened again for the same controller shows the same tree with its selection and expansion,
	/// or the manager of a PLVC.
	/// </summary>
	public static class Pool<T>
		where T : new()
	{
		private static readonly Dictionary<string, T> pool = new Dictionary<string, T>();

		public static T Get(string key)
		{
			lock (pool)
			{
				if (!pool.TryGetValue(key ?? string.Empty, out T item))
				{
					item = new T();
					pool[key ?? string.Empty] = item;
				}
				return item;
			}
		}
	}
}
