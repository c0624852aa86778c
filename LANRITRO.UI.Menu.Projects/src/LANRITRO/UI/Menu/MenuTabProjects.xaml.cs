using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LANRITRO.UI.Base;
using LANRITRO.Base;
using LANRITRO.UI.Projects;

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
		/// Opens the project's information, with the values of the projects editor's project, else
		/// of the projects tree's selected, else first, project (the projects file's, shown at start).
		/// </summary>
		private void SettingsButton_Click(object sender, RoutedEventArgs e)
		{
			LANRITRO.Projects.Project project = UiManager.Default.ListUIs?.OfType<ProjectsUI>().FirstOrDefault()?.ProjectList?.FirstOrDefault()
				?? (ProjectOverview.Project.OverviewWindow.Configuration.GetAdapterItem(typeof(ProjectOverview.Project.TreeViewItemProjects).FullName) as ProjectOverview.Project.TreeViewItemProjects)?
					.Items.OfType<ProjectOverview.Project.TreeViewItemProject>().OrderByDescending(p => p.IsSelected).FirstOrDefault()?.LanritroProject;
			RequestUi(LANRITRO.UI.Projects.Key.Project, new Dictionary<string, object>
			{
				[nameof(ProjectInfoBase.ProjectId)] = project?.ProjectId,
				[nameof(ProjectInfoBase.ProjectFormat)] = project?.ProjectFormat,
				[nameof(ProjectInfoBase.CreatedBy)] = project?.ProjectCreatedBy,
				[nameof(ProjectInfoBase.CreatedAt)] = project?.ProjectCreatedAt,
				[nameof(ProjectInfoBase.ModifiedBy)] = project?.ProjectModifiedBy,
				[nameof(ProjectInfoBase.ModifiedAt)] = project?.ProjectModifiedAt,
			}.ToArray());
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
