/*
 * Menu tab whose save and export buttons each raise a different project command through
 * OnCommandEvent. It also exposes a save-availability property that always reads as true.
 */
using System.Windows;
using LANRITRO.UI.Menu;
using System;

namespace LANRITRO.UI.Menu
{
	/// <summary>
	/// Interaction logic for MenuTabProject.xaml
	/// </summary>
	public partial class MenuTabProject : MenuTabBase
	{
		/// <summary>
		/// Owner type passed to DependencyProperty.Register below.
		/// </summary>
		private static readonly Type thisType = typeof(MenuTabProject);

		#region CanExecuteSaveProject
		/// <summary>
		/// The getter returns true whatever is assigned, and the setter discards its value. Neither
		/// reads nor writes CanExecuteSaveProjectProperty, so values WPF sets on that property
		/// never show through this wrapper.
		/// </summary>
		public bool CanExecuteSaveProject
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		public static readonly DependencyProperty CanExecuteSaveProjectProperty = DependencyProperty.Register("CanExecuteSaveProject", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnCanExecuteSaveProjectChanged)));

		private static void OnCanExecuteSaveProjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{

		}
		#endregion
		public MenuTabProject()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The projects editor saves its projects.
		/// </summary>
		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			OnCommandEvent(Key.Command.Project.ProjectsSaveEditor);
		}

		/// <summary>
		/// The project tree saves all its projects.
		/// </summary>
		private void ExportAllButton_Click(object sender, RoutedEventArgs e)
		{
			OnCommandEvent(Key.Command.Project.ProjectsSaveProjectTree);
		}
	}
}
