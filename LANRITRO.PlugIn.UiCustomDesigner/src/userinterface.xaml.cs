/*
 * View for the designer: it binds three command properties to a CustomDesignerViewModel held as
 * DataContext and runs those commands when the UiManager reports menu commands by name. The
 * subscription to UiManager.CommandEvent starts in the constructor, is renewed on Loaded and is
 * dropped on Unloaded. Incoming commands run on the view's dispatcher, and only when they can
 * execute.
 */
using System;
using System.Windows;
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.UI;
using System.Windows.Input;
using LANRITRO.PlugIn.UiCustomDesigner.ViewModels;

#nullable enable
namespace LANRITRO.PlugIn.UiCustomDesigner
{
    public partial class UserInterface
    {
        #region Dependency Properties
        public static readonly DependencyProperty AddUserInterfaceCommandProperty =
            DependencyProperty.Register("AddUserInterfaceCommand", typeof(ICommand), typeof(BaseUserInterfaceSimple));

        public static readonly DependencyProperty SaveProjectCommandProperty =
            DependencyProperty.Register("SaveProjectCommand", typeof(ICommand), typeof(BaseUserInterfaceSimple));

        public static readonly DependencyProperty LoadProjectCommandProperty =
            DependencyProperty.Register("LoadProjectCommand", typeof(ICommand), typeof(BaseUserInterfaceSimple));
        #endregion

        #region Public Properties
        public ICommand AddUserInterfaceCommand
        {
            get => (ICommand)GetValue(AddUserInterfaceCommandProperty);
            set => SetValue(AddUserInterfaceCommandProperty, value);
        }

        public ICommand SaveProjectCommand
        {
            get => (ICommand)GetValue(SaveProjectCommandProperty);
            set => SetValue(SaveProjectCommandProperty, value);
        }

        public ICommand LoadProjectCommand
        {
            get => (ICommand)GetValue(LoadProjectCommandProperty);
            set => SetValue(LoadProjectCommandProperty, value);
        }
        #endregion

        #region Constructors
        public UserInterface()
        {
            InitializeComponent();

            // Replaced below by the view model, which is what the command bindings read.
            DataContext = this;

			// Marks this view with the plug-in's Guid.
			UserInterfaceType = new VisualToolPlugIn().Guid;
			// Unsubscribed in the Unloaded handler, so a discarded view stops receiving menu
			// commands; a view unloaded when another tab is chosen takes them again when it is
			// loaded again.
			Singleton<UiManager>.Instance.CommandEvent += UIManager_CommandEvent;

			this.DataContext = new CustomDesignerViewModel();
			// Path bindings resolve against the view model; each read of its command properties
			// returns a new RelayCommand.
			SetBinding(AddUserInterfaceCommandProperty, "CommandAddUserInterface");
			SetBinding(LoadProjectCommandProperty, "CommandLoadProject");
			SetBinding(SaveProjectCommandProperty, "CommandSaveProject");

		}

		private void UIManager_CommandEvent(object? sender, EventArgs e)
		{
			// With no dictionary or no command entry, cmd is null and no case matches.
			var cmd = e.GetDictionary()?.TryGetString(LANRITRO.Base.Key.Command);
			// The menu tells its commands on a worker thread; they and their file dialogs run on
			// this view's thread.
			Dispatcher.Invoke(() =>
			{
				switch (cmd)
				{
					// Each name maps to one bound command and is ignored when that command cannot
					// execute, such as Save with no device selected.
					case "UiCustomDesignerLoadProjectCommand":
						if (LoadProjectCommand.CanExecute(null))
							LoadProjectCommand.Execute(null);
						break;
					case "UiCustomDesignerAddUserInterfaceCommand":
						if (AddUserInterfaceCommand.CanExecute(null))
							AddUserInterfaceCommand.Execute(null);
						break;
					case "UiCustomDesignerSaveProjectCommand":
						if (SaveProjectCommand.CanExecute(null))
							SaveProjectCommand.Execute(null);
						break;
				}
			});
		}
		#endregion
		#region Protected Methods
		/// <summary>
		/// Focus changes need no handling in this view.
		/// </summary>
		protected override void EventHandler_UiManager_FocusChanged(object sender, EventArgs e)
		{
		}
		#endregion

		private void BaseUserInterfaceSimple_Loaded(object sender, RoutedEventArgs e)
		{
			// Once: the constructor has subscribed already when the view is loaded the first time.
			Singleton<UiManager>.Instance.CommandEvent -= UIManager_CommandEvent;
			Singleton<UiManager>.Instance.CommandEvent += UIManager_CommandEvent;
		}

		private void BaseUserInterfaceSimple_Unloaded(object sender, RoutedEventArgs e)
		{
			Singleton<UiManager>.Instance.CommandEvent -= UIManager_CommandEvent;
		}

        
    }
}
