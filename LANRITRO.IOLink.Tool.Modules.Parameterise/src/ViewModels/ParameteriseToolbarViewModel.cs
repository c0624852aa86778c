using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Modules.Parameterise.Properties;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace LANRITRO.IOLink.Tool.Modules.Parameterise.ViewModels
{
    /// <summary>
    /// View model for the navigation menu item of the parameterise view.
    /// </summary>
    internal class ParameteriseToolbarViewModel : RegionViewModelBase, IMainMenuItemViewModel
    {
        /// <summary>
        /// The application settings service.
        /// </summary>
        private IAppSettingsService settingsService;

        #region Navigate Commands
        // ===============================================================

        /// <summary>
        /// Gets the navigate command.
        /// </summary>
        public DelegateCommand NavigateCommand { get; private set; }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <value>
        /// The name of the module.
        /// </value>
        public string ModuleName => Resources.IoLinkTool_Parameter;

        /// <summary>
        /// Gets the name of the item in the navigation menu.
        /// </summary>
        /// <value>
        /// The name of the item in the navigation menu.
        /// </value>
        public string Name => Resources.IoLinkTool_Parameter;

        /// <summary>
        /// Gets the name of the icon.
        /// </summary>
        /// <value>
        /// The name of the icon.
        /// </value>
        public static FontAwesomeEnum IconName => FontAwesomeEnum.ThList;

        /// <summary>
        /// Gets the icon name.
        /// </summary>
        public static FontAwesomeEnum Icon => FontAwesomeEnum.ThList;

        /// <summary>
        /// Gets a value indicating whether  the button is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the  button is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive => this.settingsService.GetNavigatedName() == "IoLinkTool_Parameter";

        #endregion

        #region Constructors
        // =================================================================

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameteriseToolbarViewModel"/> class.
        /// </summary>
        /// <param name="regionManager">The region manager.</param>
        /// <param name="settingsService">The application settings service.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        public ParameteriseToolbarViewModel(IRegionManager regionManager, IAppSettingsService settingsService, IEventAggregator eventAggregator)
            : base(regionManager)
        {
            // IsActive compares against the resource key, not the localized text, so it keeps
            // working after a language switch.
            this.settingsService = settingsService;
            this.NavigateCommand = new DelegateCommand(this.NavigateToParameterise);
            // IsActive is computed, so the menu only re-evaluates it when this event raises the
            // change.
            eventAggregator.GetEvent<RefreshNavigateCommandsEvent>().Subscribe(this.RefreshCmd);
            eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(this.RefreshModuleName);
        }

        /// <summary>
        /// Refreshnamethod, for switching the language.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void RefreshModuleName(string obj)
        {
            // Raising the change makes bindings re-read ModuleName from the resources under the
            // current UI culture.
            this.RaisePropertyChanged(nameof(this.ModuleName));
        }

        /// <summary>
        /// Refreshcommandmethod, for swiching the language.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void RefreshCmd(string obj)
        {
            this.RaisePropertyChanged(nameof(this.IsActive));
        }

        /// <summary>
        /// Navigates to parameterise view.
        /// </summary>
        private void NavigateToParameterise()
        {
            // The view name must match the name the view was registered under, or navigation finds
            // no target.
            this.RegionManager.RequestNavigate(RegionNames.ContentRegion, "ParameterGridView");
        }
        #endregion
    }
}
