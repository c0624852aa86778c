namespace LANRITRO.UI.Common
{
	using System.Collections.Generic;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// The texts of the main window, by index.
	/// </summary>
	public enum GuiMessageIndices
	{
		THE_ANTELOPE_PROJECTS_TITLE,
		CONNECTIONS_TITLE,
		FEEDBACK,
	}

	public static class UiUtils
	{
		private static readonly Dictionary<GuiMessageIndices, string> messages = new Dictionary<GuiMessageIndices, string>
		{
			{ GuiMessageIndices.THE_ANTELOPE_PROJECTS_TITLE, "Projects" },
			{ GuiMessageIndices.CONNECTIONS_TITLE, "Connections" },
			{ GuiMessageIndices.FEEDBACK, "Feedback" },
		};

		public static string GetGuiMessage(GuiMessageIndices index) => messages[index];
	}

	public static class MetaData
	{
		/// <summary>
		/// The version of the assembly: the one its GitVersionInformation gives, else its own.
		/// </summary>
		public static string VersionOfApplication(Assembly assembly) =>
			assembly.GetType("GitVersionInformation")?.GetField("FullSemVer")?.GetValue(null) as string ?? assembly.GetName().Version?.ToString();
	}

	/// <summary>
	/// Dark mode: the window's controls take dark system colours in place of the system's.
	/// </summary>
	public static class ThemeManager
	{
		public static void ThemeResourceReLoad(FrameworkElement element, bool isDarkMode)
		{
			foreach (object key in new object[] { SystemColors.WindowBrushKey, SystemColors.ControlBrushKey, SystemColors.WindowTextBrushKey, SystemColors.ControlTextBrushKey })
				element.Resources.Remove(key);
			if (!isDarkMode)
				return;
			element.Resources[SystemColors.WindowBrushKey] = element.Resources[SystemColors.ControlBrushKey] = new SolidColorBrush(Color.FromRgb(0x25, 0x25, 0x26));
			element.Resources[SystemColors.WindowTextBrushKey] = element.Resources[SystemColors.ControlTextBrushKey] = Brushes.WhiteSmoke;
		}
	}
}
