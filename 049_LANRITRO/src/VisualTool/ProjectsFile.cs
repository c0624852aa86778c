namespace LANRITRO.Projects
{
	using System;
	using System.Xml.Linq;
	using LANRITRO.ConfigurationData;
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

			// A device of the file (Device.ToXElement) gives its id, name, type and port.
			foreach (XElement element in XElement.Load(path).Descendants("Device"))
			{
				var data = new Data();
				data.Add("DeviceData", "DeviceId", (string)element.Attribute("id"));
				data.Add("DeviceData", "DeviceName", (string)element.Attribute("devicename"));
				data.Add("DeviceData", "DeviceType", (string)element.Attribute("Devicetype"));
				data.Add("ConnectionData", "PortName", (string)element.Attribute("PortName"));
				ProjectOverviewBase.Default.Configuration[(string)element.Attribute("id")] = data;
			}

			ProcessingManager.DefaultEnvironment.ExceptionData = projects.ToXElement();
			return projects;
		}
	}
}
