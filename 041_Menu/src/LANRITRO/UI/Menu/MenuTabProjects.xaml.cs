using System.Windows;
using LANRITRO.Configuration.Project;
using LANRITRO.Base.Utility;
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
		private void ButtonProjectArchive_Click(object sender, RoutedEventArgs e)
		{

		}

		private void EditButton_Click(object sender, RoutedEventArgs e)
		{

		}

		private void SettingsButton_Click(object sender, RoutedEventArgs e)
		{

		}

		private void SettingsDeviceOffline_Click(object sender, RoutedEventArgs e)
		{

		}
	}
}
