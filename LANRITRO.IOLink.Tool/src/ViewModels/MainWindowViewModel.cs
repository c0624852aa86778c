/*
 * Acts as the main window's view model. It builds fixed language, role and theme menus as
 * collection views, restores the start language, role and theme from saved user settings or
 * configuration, and writes later changes back through the app settings service and
 * Settings.Default. The constructor initializes language, then roles, then theme, and then sets up
 * timeline and notification views sorted newest first, plus a toaster view. Menu entries carry
 * lazily created commands that route to ChangeLanguage, ChangeRole and ChangeTheme, whose property
 * setters move each menu's current item and persist the choice. Event aggregator subscriptions
 * show application log events as toasts on the UI thread and refresh the displayed view name when
 * navigation events arrive.
 */
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Properties;
using LANRITRO.IOLink.Tool.Services;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Services;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using WPFLocalizeExtension.Engine;

namespace LANRITRO.IOLink.Tool.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        #region Commands

        /// <summary>
        /// These fields are filled on the first read of ChangeLanguageCmd, SwitchRoleCmd or
        /// SwitchThemeCmd, so every menu entry built in the Initialize methods shares one command
        /// instance per menu.
        /// </summary>
        private DelegateCommand<LanguageMenuEntry> changeLanguageCmd;
        private DelegateCommand<RoleMenuEntry> changeRoleCmd;
        private DelegateCommand<ThemeMenuEntry> changeThemeCmd;

        #endregion Commands

        private readonly IRegionManager regionManager;
        private readonly IConfiguration configuration;
        private readonly IAppSettingsService appSettingsService;
        private readonly ILogger logger;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Assigned only by the Initialize methods called from the constructor; the Role and
        /// ThemeEntryName setters and SetNavigatedName search these lists, so they rely on the
        /// constructor having run.
        /// </summary>
        private List<RoleMenuEntry> roleMenuEntries;
        private List<ThemeMenuEntry> themeMenuEntries;
        private List<LanguageMenuEntry> languageMenuEntries;

        #region Services
        public NotificationService NotificationService { get; }
        public TimelineService TimelineService { get; }
        public ToasterService ToasterService { get; }
        public ClipboardService ClipboardService { get; }
        public LanguageService LanguageService { get; }
        public DialogService DialogService { get; }
        #endregion Services

        #region Views

        public ICollectionView LanguageMenuView { get; protected set; }
        public ICollectionView RoleMenuView { get; protected set; }
        public ICollectionView ThemeMenuView { get; protected set; }
        public ICollectionView TimelineView { get; }
        public ICollectionView NotificationView { get; }
        public ICollectionView ToasterView { get; }

        /// <summary>
        /// ChangeLanguageCmd reads lme.Language, so it needs a non-null entry as its command
        /// parameter.
        /// </summary>
        public ICommand SwitchThemeCmd => changeThemeCmd ?? (changeThemeCmd = new DelegateCommand<ThemeMenuEntry>((ThemeMenuEntry newThemeEntry) => { ChangeTheme(newThemeEntry); }));
        public ICommand SwitchRoleCmd => changeRoleCmd ?? (changeRoleCmd = new DelegateCommand<RoleMenuEntry>((RoleMenuEntry newRole) => { ChangeRole(newRole); }));
        public ICommand ChangeLanguageCmd => changeLanguageCmd ?? (changeLanguageCmd = new DelegateCommand<LanguageMenuEntry>((LanguageMenuEntry lme) => { ChangeLanguage(lme.Language); }));

        #endregion Views

        #region MenuEntries
        /// <summary>
        /// Content is the localized display text, while Role is the invariant key that is stored in
        /// settings and matched case-insensitively.
        /// </summary>
        public record RoleMenuEntry(object Content, ICommand Command, Flags Flag, string Role, FontAwesomeEnum Icon) : ISfListItem;
        /// <summary>
        /// Content holds the Theme value handed to ThemingService, while Theme holds the "Light" or
        /// "Dark" text that is saved in Settings.Default.Theme.
        /// </summary>
        public record ThemeMenuEntry(object Content, ICommand Command, Flags Flag, string Theme, FontAwesomeEnum Icon) : ISfListItem;

        #endregion MenuEntries

        #region Properties

        /// <summary>
        /// Falls back to "0.0" when AssemblySemVer is null.
        /// </summary>
        public static string Title => $"LANRITRO.eLink v{GitVersionInformation.AssemblySemVer ?? "0.0"}";
        public ObservableCollection<string> SelectableRoles { get; protected internal set; }
        public ObservableCollection<string> SelectableLanguages { get; protected internal set; }
        public string Role
        {
            // Re-reads the role from the settings service on every get, so a role stored elsewhere
            // shows up on the next read and the backing field only caches it.
            get
            {
                // Nur damit es Änderung zwischen Tools gibt
                role = appSettingsService.GetRole();

                return role;
            }
            set
            {
                // Order is store and notify, then select the matching menu entry
                // case-insensitively ("maintenance" selects "Maintenance"), then persist through
                // the settings service.
                SetProperty(ref role, value);

                RoleMenuView?.MoveCurrentTo(roleMenuEntries.FirstOrDefault(entry => entry.Role.ToString().ToLower() == value.ToLower()));

                // Role in der Conf speichern
                appSettingsService.SetRole(value);
            }
        }

        public string ThemeEntryName
        {
            // The getter reports ThemingService's active theme, not the last value set, and
            // refreshes the cached field with it.
            get
            {
                themeEntryName = ThemingService.Instance.ActiveTheme.ToString();

                return themeEntryName;
            }
            set
            {
                // Acts only when the value matches an entry case-insensitively and that entry's
                // Theme differs from the cached name; for example, setting "Dark" while the cache
                // holds "Dark" changes nothing and saves nothing.
                ThemeMenuEntry theme = themeMenuEntries.FirstOrDefault(entry => entry.Theme.ToString().ToLower() == value.ToLower());
                if (theme != null && theme.Theme != themeEntryName)
                {
                    SetProperty(ref themeEntryName, value);

                    ThemeMenuView?.MoveCurrentTo(theme);
                    // Applies the theme by passing the Theme value from Content to the theming
                    // service, then saves the "Light" or "Dark" text so
                    // GetContrastModeFromConfiguration restores it at the next start.
                    ThemingService.Instance.ChangeThemeCommand.Execute(theme.Content);
                    Settings.Default.Theme = theme.Theme;
                    Settings.Default.Save();
                }
            }
        }

        public Dictionary<string, string> AboutText { get; set; }
        public bool IsMenuOpen
        {
            get { return isMenuOpen; }
            set { SetProperty(ref isMenuOpen, value); }
        }

        private string role;
        private string themeEntryName;
        private bool isMenuOpen;
        /// <summary>
        /// These texts become the Theme strings of the two theme entries and therefore the only
        /// values ThemeEntryName accepts.
        /// </summary>
        public string LightModeText => "Light";
        public string DarkModeText => "Dark";

        /// <summary>
        /// An auto-property without change notification; SetNavigatedName raises PropertyChanged
        /// for it explicitly.
        /// </summary>
        public string CurrentViewDefinitionName { get; set; } = String.Empty;
        #endregion Properties

        /// <summary>
        /// Plain public fields read once when the view model is created and not refreshed
        /// afterwards.
        /// </summary>
        public string ObserverText = Resources.IoLinkTool_Observer;
        public string ObserverDesc = Resources.IoLinkTool_ObserverDesc;
        public string MaintenanceText = Resources.IoLinkTool_Maintenance;
        public string MaintenanceDesc = Resources.IoLinkTool_MaintenanceDesc;
        public string SpecialistText = Resources.IoLinkTool_Specialist;        
        public string SpecialistDesc = Resources.IoLinkTool_SpecialistDesc;
        
        #region Constructor
        /// <summary>
        /// DialogService is not injected but resolved from the service provider of
        /// Application.Current, which must implement IApplication.
        /// </summary>
        public MainWindowViewModel(IRegionManager regionManager, 
            IConfiguration configuration, 
            IAppSettingsService settingsService, 
            IEventAggregator eventAggregator, 
            ILoggerFactory loggerFactory,
            TimelineService timelineService,
            ToasterService toasterService,
            ClipboardService clipboardService,
            LanguageService languageService,
            NotificationService notificationService)
        {
            this.regionManager = regionManager;
            this.configuration = configuration;
            appSettingsService = settingsService;
            this.eventAggregator = eventAggregator;
            logger = loggerFactory.CreateLogger(GetType().Name);

            ToasterService = toasterService;
            LanguageService = languageService;
            NotificationService = notificationService;
            ClipboardService = clipboardService;
            TimelineService = timelineService;

            DialogService = ((IApplication)Application.Current).ServiceProvider.GetService<DialogService>();

            // Each Initialize method assigns its entry list and menu view; InitializeThemeSettings
            // may already execute SwitchThemeCmd, which reaches the ThemeEntryName setter.
            InitializeLanguageSettings(appSettingsService, languageService);
            InitializeRoleSettings(appSettingsService);
            InitializeThemeSettings();

            // Log-Timeline Initialisieren
            TimelineView = CollectionViewSource.GetDefaultView(TimelineService.TimelineEntries);
            // The "Timestamp" name must match a property on the timeline entries; descending order
            // puts the newest entry first.
            TimelineView.SortDescriptions.Add(new SortDescription("Timestamp", ListSortDirection.Descending));

            // Notification View
            NotificationView = CollectionViewSource.GetDefaultView(NotificationService.Notifications);
            NotificationView.SortDescriptions.Add(new SortDescription("Timestamp", ListSortDirection.Descending));

            // Toaster
            ToasterView = CollectionViewSource.GetDefaultView(ToasterService.Toasts);
            
            // Gives the view-name binding its starting value; SetNavigatedName updates it on later
            // navigation events.
            CurrentViewDefinitionName = appSettingsService.GetCultureNavigatedName();

            // Subscribe Log Events from Appliaction
            eventAggregator.GetEvent<LogsEvent>().Subscribe(WriteLogToQueueOnDispatcher);

            // Bind View Refreshed from RegionAdapters
            eventAggregator.GetEvent<RefreshNavigateCommandsEvent>().Subscribe(SetNavigatedName);

            // Subscribe Refresh Notifications from Modules
            eventAggregator.GetEvent<RefreshComandsAndTableEvent>().Subscribe(SetNavigatedName);

            // Built once here and rebuilt in ChangeLanguage so the about texts follow the current
            // culture.
            AboutText = About.GetInformation();

            // initially closed
            IsMenuOpen = false;
        }

        #endregion Constructor

        /// <summary>
        /// Handles both refresh events; only the exact reason "Roles" also resyncs the role menu,
        /// and this match against the stored role is case-sensitive, unlike the other role lookups.
        /// </summary>
        private void SetNavigatedName(string reason)
        {
            CurrentViewDefinitionName = appSettingsService.GetCultureNavigatedName();

            RaisePropertyChanged(nameof(CurrentViewDefinitionName));

            if (reason == "Roles")
            {
                RoleMenuView.MoveCurrentTo(roleMenuEntries.FirstOrDefault(entry => entry.Role == appSettingsService.GetRole()));
            }
        }

        /// <summary>
        /// Goes through the Role setter so the selection and persistence happen there; the extra
        /// notification makes bindings read the role back from the settings service.
        /// </summary>
        private void ChangeRole(RoleMenuEntry newRole)
        {
            Role = newRole.Role;
            logger.LogDebug($"Role is changed to {newRole.Role}");
            RaisePropertyChanged(nameof(Role));
        }

        /// <summary>
        /// The setter may ignore the value, but the notification still makes bindings re-read the
        /// getter, which reports the theme that is really active.
        /// </summary>
        private void ChangeTheme(ThemeMenuEntry newTheme)
        {
            ThemeEntryName = newTheme.Theme;
            logger.LogDebug($"Theme is changed to {newTheme.Theme}");
            RaisePropertyChanged(nameof(ThemeEntryName));
        }

        private void InitializeLanguageSettings(IAppSettingsService appSettingsService, LanguageService languageService)
        {
            // Already sets the culture, the settings language and LanguageService.Language before
            // the menu exists; the lines below repeat the culture and settings steps once the menu
            // is built.
            var startLanguage = GetLanguageFromConfiguration(); // to load system parameters before

            // no menue header required because of configured languages . languages set is static
            languageMenuEntries =
            [
                new LanguageMenuEntry( LANRITRO.IOLink.Tool.Properties.Resources.IoLinkTool_German, ChangeLanguageCmd, Flags.DE, LANRITRO.SoftwareDesign.Infrastructure.Services.Language.De, FontAwesomeEnum.Globe),
                new LanguageMenuEntry( LANRITRO.IOLink.Tool.Properties.Resources.IoLinkTool_English, ChangeLanguageCmd, Flags.US, LANRITRO.SoftwareDesign.Infrastructure.Services.Language.En, FontAwesomeEnum.Globe)
            ];

            // set selected language
            LanguageService.Language = startLanguage == "de-DE" ? LANRITRO.SoftwareDesign.Infrastructure.Services.Language.De : LANRITRO.SoftwareDesign.Infrastructure.Services.Language.En;

            // Any start language other than "de-DE" selects the English entry, because
            // LanguageService.Language was mapped that way above.
            LanguageMenuView = CollectionViewSource.GetDefaultView(languageMenuEntries);
            LanguageMenuView.MoveCurrentTo(languageMenuEntries.FirstOrDefault(entry => entry.Language == languageService.Language));

            LocalizeDictionary.Instance.Culture = new System.Globalization.CultureInfo(startLanguage);
            appSettingsService.SetLanguage(startLanguage);
        }

        /// <summary>
        /// The role menu selects the entry whose key equals the stored role, ignoring case; if none
        /// matches, no entry is matched.
        /// </summary>
        private void InitializeRoleSettings(IAppSettingsService appSettingsService)
        {
            roleMenuEntries = 
            [
                new RoleMenuEntry(Resources.IoLinkTool_Observer, SwitchRoleCmd, Flags.None, "Observer", FontAwesomeEnum.User),
                new RoleMenuEntry(Resources.IoLinkTool_Maintenance, SwitchRoleCmd, Flags.None, "Maintenance", FontAwesomeEnum.UserCog),
                new RoleMenuEntry(Resources.IoLinkTool_Specialist, SwitchRoleCmd, Flags.None, "Specialist", FontAwesomeEnum.UserGraduate)
            ];

            RoleMenuView = CollectionViewSource.GetDefaultView(roleMenuEntries);
            RoleMenuView.MoveCurrentTo(roleMenuEntries.FirstOrDefault(entry => entry.Role.ToString().ToLower() == appSettingsService.GetRole().ToLower()));
        }

        private void InitializeThemeSettings()
        {
            themeMenuEntries = 
            [
                new ThemeMenuEntry(Theme.Light, SwitchThemeCmd, Flags.None, LightModeText, FontAwesomeEnum.Sun),
                new ThemeMenuEntry(Theme.Dark, SwitchThemeCmd, Flags.None, DarkModeText, FontAwesomeEnum.Moon)
            ];

            ThemeMenuView = CollectionViewSource.GetDefaultView(themeMenuEntries);

            // GetContrastModeFromConfiguration returns only Light or Dark, and the entries' Theme
            // texts are "Light" and "Dark".
            var theme = themeMenuEntries.FirstOrDefault(entry => entry.Theme.ToString().ToLower() == GetContrastModeFromConfiguration().ToString().ToLower());
            ThemeMenuView.MoveCurrentTo(theme);

            // change only if required to prevent performance issues
            if (theme.Content.ToString().ToLower() != ThemingService.Instance.ActiveTheme.ToString().ToLower())
            {
                // Runs only when the stored theme differs from the active one; the path through
                // ChangeTheme and the ThemeEntryName setter also saves the setting.
                SwitchThemeCmd.Execute(theme);
            }
        }

        /// <summary>
        /// A saved "Light" or "Dark" (exact case) wins; otherwise the "ContrastMode" configuration
        /// key is used if allowed, else "Light". Example: no saved theme and ContrastMode "dark"
        /// fails the case-sensitive list check, so the result is Light; any result other than
        /// "Light" maps to Dark.
        /// </summary>
        private Theme GetContrastModeFromConfiguration()
        {
            var setting = Settings.Default.Theme;
            var result = setting is "Light" or "Dark" ? Settings.Default.Theme : GetSpecialStringFromConfiguration("ContrastMode", "Light", new ObservableCollection<string> { "Light", "Dark" });

            return result == "Light" ? Theme.Light : Theme.Dark;
        }

        private string GetLanguageFromConfiguration()
        {
            SelectableLanguages = new ObservableCollection<string>(Keys.SelectableLanguages);
            // The fallback is "de-DE" when the UI culture's two-letter name contains "de",
            // otherwise "en-US"; a saved language from Keys.SelectableLanguages overrides it, and
            // if there is none, an allowed "LanguageAtProgramStart" configuration value does.
            string defaultLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.Contains("de", StringComparison.CurrentCultureIgnoreCase) ? "de-DE" : "en-US";
            if (SelectableLanguages.Contains(Settings.Default.Language))
            {
                // prefer last language
                defaultLanguage = Settings.Default.Language;
            }
            else
                // otherwise, try other option, maybe a config thing
                if (GetSpecialStringFromConfiguration("LanguageAtProgramStart", defaultLanguage, SelectableLanguages) != defaultLanguage)
                defaultLanguage = GetSpecialStringFromConfiguration("LanguageAtProgramStart", defaultLanguage, SelectableLanguages);

            LocalizeDictionary.Instance.Culture = new CultureInfo(defaultLanguage);
            appSettingsService.SetLanguage(defaultLanguage);
            LanguageService.Language = defaultLanguage == "de-DE" ? LANRITRO.SoftwareDesign.Infrastructure.Services.Language.De : LANRITRO.SoftwareDesign.Infrastructure.Services.Language.En;

            return defaultLanguage;
        }

        private string GetSpecialStringFromConfiguration(string attName, string attDefault, ObservableCollection<string> allowedStrings)
        {
            // With no configuration the default is used; a missing key gives null from the
            // indexer, which fails the allowed-list check unless the list contains null, so the
            // default is returned.
            var result = configuration != null ? configuration[attName] : attDefault;
            if (allowedStrings.Contains(result) == false) result = attDefault;
            return result;
        }

        private void WriteLogToQueueOnDispatcher(LogEvent logEvent)
        {
            // Invoke runs the toast synchronously on the UI thread that owns the bound toaster
            // collection; when there is no current application or dispatcher, the log event is
            // dropped.
            Application.Current?.Dispatcher?.Invoke(() => { WriteLogToQueue(logEvent); });
        }

        private void WriteLogToQueue(LogEvent logEvent)
        {

            var alertType = ConvertLogEventLevelToAlertType(logEvent.Level);
            // Verbose and Debug events map to Default and produce no toast.
            if (alertType != AlertType.Default)
            {
                // The toast title is the level name and the body is the message template text, not
                // the rendered message with property values.
                ToasterService.Toast(logEvent.Level.ToString(), logEvent.MessageTemplate.ToString(), alertType);
            }
        }

        private void ChangeLanguage(LANRITRO.SoftwareDesign.Infrastructure.Services.Language language)
        {
            // Only De maps to "de-DE"; every other language maps to "en-US". Saving to
            // Settings.Default at the end lets GetLanguageFromConfiguration prefer this choice at
            // the next start.
            var culture = language == LANRITRO.SoftwareDesign.Infrastructure.Services.Language.De ? "de-DE" : "en-US";
            appSettingsService.SetLanguage(culture);
            LocalizeDictionary.Instance.Culture = new System.Globalization.CultureInfo(culture);
            LanguageService.Language = language;
            LanguageMenuView.MoveCurrentTo(languageMenuEntries.FirstOrDefault(entry => entry.Language == language));
            AboutText = About.GetInformation();
            RaisePropertyChanged(nameof(AboutText));

            LANRITRO.IOLink.Tool.Properties.Settings.Default.Language = culture;
            LANRITRO.IOLink.Tool.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Fatal is shown like Error; levels below Information return Default, which
        /// WriteLogToQueue treats as "do not toast".
        /// </summary>
        private static AlertType ConvertLogEventLevelToAlertType(LogEventLevel ll)
        {
            return ll switch
            {
                LogEventLevel.Information => AlertType.Info,
                LogEventLevel.Warning => AlertType.Warning,
                LogEventLevel.Error => AlertType.Error,
                LogEventLevel.Fatal => AlertType.Error,
                _ => AlertType.Default
            };
        }
    }
}
