using System.Collections.Concurrent;

namespace LANRITRO.Base
{
	public partial class File
	{
		/// <summary>
		/// One lock object per path, made on first use and kept for the life of the process.
		/// </summary>
		private static class lockStructure
		{
			private static readonly ConcurrentDictionary<string, object> locks = new ConcurrentDictionary<string, object>();

			public static object TryGetLock(string path) => locks.GetOrAdd(path, p => new object());
		}
	}
}
