using System.Windows;
using LANRITRO.UI.Base;
using LANRITRO.Base;

namespace LANRITRO.UI.Menu
{
	public partial class MenuTabProjects : MenuTabBase
	{
		
		/// <summary>
		/// The Click handlers are wired from XAML by name, so renaming a handler needs the matching
		/// XAML change.
		/// </summary>
		public MenuTabProjects()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// The projects editor loads projects from a file.
		/// </summary>
		private void ButtonProjectArchive_Click(object sender, RoutedEventArgs e)
		{
			OnCommandEvent(Key.Command.Project.ProjectsLoad);
		}

		/// <summary>
		/// Opens the projects editor.
		/// </summary>
		private void EditButton_Click(object sender, RoutedEventArgs e)
		{
			RequestUi(LANRITRO.UI.Projects.Key.Projects);
		}

		/// <summary>
		/// Opens the project's information.
		/// </summary>
		private void SettingsButton_Click(object sender, RoutedEventArgs e)
		{
			RequestUi(LANRITRO.UI.Projects.Key.Project);
		}

		/// <summary>
		/// Applies the projects to the controller, which needs no connection.
		/// </summary>
		private void SettingsDeviceOffline_Click(object sender, RoutedEventArgs e)
		{
			OnCommandEvent(Key.Command.Project.ProjectsApply);
		}
	}
}
