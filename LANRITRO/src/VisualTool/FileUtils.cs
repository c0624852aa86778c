namespace LANRITRO.IO
{
	using System.IO;

	public static class FileUtils
	{
		/// <summary>
		/// The full path of the file (environment variables expanded) when it exists, else null
		/// (also for an empty path).
		/// </summary>
		public static string GetExistingPath(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
				return null;
			string fullPath = Path.GetFullPath(System.Environment.ExpandEnvironmentVariables(path));
			return File.Exists(fullPath) ? fullPath : null;
		}
	}
}
