namespace LANRITRO.Projects
{
	using System;
	using System.Xml.Linq;
	using LANRITRO.UI;
	using LANRITRO.UI.ProjectOverview;
	using LANRITRO.VisualTool.Processing;

	/// <summary>
	/// The projects file the program starts with (LANRITRO.Projects XML): its devices become the
	/// project overview's configuration, by device id, and its projects the work a crash backs up.
	/// </summary>
	public static class ProjectsFile
	{
		/// <summary>
		/// Whether the overview was empty (its items are created) or held items (they are loaded
		/// over); the devices of the file replace those of the same id either way.
		/// </summary>
		public enum LoadMode
		{
			LoadKeepTrackOfCreatedItems,
			LoadKeepTrackOfLoadedItems,
		}

		/// <summary>
		/// Throws FormatException when the file is no projects file.
		/// </summary>
		public static Projects ExecProjectsFile(string path, LoadMode loadMode, UiManager uiManager)
		{
			var projects = new Projects();
			if (!projects.Load(path))
				throw new FormatException(path);

			// A device of the file (Device.ToXElement) gives its data as LANRITRO.Projects reads it: its id, name,
			// type, connection and address (DeviceIndex) and the items of its groups.
			foreach (XElement element in XElement.Load(path).Descendants("Device"))
				ProjectOverviewBase.Default.Configuration[(string)element.Attribute("id")] = Device.FromXElement(element).Data;

			ProcessingManager.DefaultEnvironment.ExceptionData = projects.ToXElement();
			return projects;
		}
	}
}
