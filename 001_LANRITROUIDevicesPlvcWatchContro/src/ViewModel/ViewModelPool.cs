using System.Collections.Generic;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel
{
	/// <summary>
	/// One view model per key (the controller's identifier), so a screen opened again for the same
	/// controller shows the same tree with its selection and expansion.
	/// </summary>
	public static class ViewModelPool<T>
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
