/*
 * Starts the WPF application on Prism with DryIoc. OnStartup loads appsettings.json, or an empty
 * configuration if that fails, builds the Serilog logger and a separate Microsoft DI
 * ServiceProvider, and only then calls base.OnStartup. That order matters because Prism's startup
 * then calls RegisterTypes, which registers the Configuration and LoggerFactory instances set just
 * before. CreateShell blocks on a modal launcher for role choice and disclaimer, stores the chosen
 * role, and shows the main window. OnInitialized afterwards hands the event aggregator to the
 * memory log sink and triggers the start navigation.
 */
using LANRITRO.IOLink.Tool.Core;
using LANRITRO.IOLink.Tool.Core.Mvvm;
using LANRITRO.IOLink.Tool.Core.ViewModels;
using LANRITRO.IOLink.Tool.Core.Views;
using LANRITRO.IOLink.Tool.Services;
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.IOLink.Tool.ViewModels;
using LANRITRO.IOLink.Tool.Views;
using LANRITRO.SoftwareDesign.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using LANRITRO.SoftwareDesign.Infrastructure.Services;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace LANRITRO.IOLink.Tool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication, IApplication
    {
        /// <summary>
        /// Built from ConfigureServices and independent of Prism's Container, so a service
        /// registered as singleton in both has one instance per container.
        /// </summary>
        public IServiceProvider ServiceProvider { get; private set; }
        public IConfiguration Configuration { get; private set; }
        public ILoggerFactory LoggerFactory { get; private set; }
        public Prism.Events.IEventAggregator EventAggregator { get; private set; }
        public Microsoft.Extensions.Logging.ILogger Logger { get; private set; }

        public ObservableCollection<string> SelectableRoles { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Resolved against the current working directory, not the executable's folder, so
            // starting from another directory misses the file.
            string appsettingsFile = Path.Combine(Directory.GetCurrentDirectory(), "appsettings.json");
            string welcomeMessage;
            try
            {
                if (File.Exists(appsettingsFile))
                {
                    IConfigurationBuilder builder = new ConfigurationBuilder()
                                                    .AddJsonFile(appsettingsFile, true, true);
                    Configuration = builder.Build();
                    welcomeMessage = "STARTUP     -    ConfigFile: " + appsettingsFile;
                }
                else
                {
                    // Throwing routes a missing file into the same catch as an unreadable one, so
                    // both end with an empty configuration and an explanatory welcome message.
                    throw new FileLoadException($"{appsettingsFile} does NOT exists");
                }
            }
            catch (Exception exp)
            {
                welcomeMessage = "STARTUP     - " + appsettingsFile + "  -  " + exp.Message;
                ConfigurationBuilder builder = new();
                Configuration = builder.Build();
            }
            // Levels and sinks come from the configuration, which may be empty. Every entry gets a
            // Version property and is also written to MemoryLoggingSink.Instance.
            Log.Logger = new LoggerConfiguration()
                            .ReadFrom.Configuration(Configuration)
                            .Enrich.WithProperty("Version", GitVersionInformation.FullSemVer ?? "0.0")
                            .WriteTo.Sink(MemoryLoggingSink.Instance)
                            .CreateLogger();

            LoggerFactory = new LoggerFactory().AddSerilog(Log.Logger);
            Logger = LoggerFactory.CreateLogger("App.xaml.cs-OnStartUp");
            // The message is logged only now because no logger existed while the configuration was
            // being read.
            Logger.LogInformation(welcomeMessage);

            ServiceCollection serviceCollection = new();
            ConfigureServices(serviceCollection);

            ServiceProvider = serviceCollection.BuildServiceProvider();

            // Must stay last: Prism's setup inside uses the Configuration and LoggerFactory set
            // above.
            base.OnStartup(e);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The sink gets the aggregator only once the container exists, after all startup
            // entries have been logged.
            MemoryLoggingSink.EventAggregator = Container.Resolve<Prism.Events.IEventAggregator>();

            Navigator nav = new(Container.Resolve<IRegionManager>());

            nav.RequestNavigateOnStart();
        }

        protected override Window CreateShell()
        {
            Window splashScreenWindow = new();

            MainWindow mainWindow = Container.Resolve<MainWindow>();
            // A missing or disallowed configured role comes back as "None", and "none" in any
            // casing or an empty string becomes "Observer". For example, "Specialist" stays as it
            // is.
            string defaultRole = GetRoleFromConfiguration() ?? "Observer";
            defaultRole = defaultRole.ToLower() == "none" || string.IsNullOrEmpty(defaultRole) ? "Observer" : defaultRole;

            // The role whose name equals defaultRole exactly starts selected; the launcher edits
            // IsSelected on these same objects.
            ObservableCollection<IRole> roles = new()
            {
                new SfRoleViewModel()
                {
                    Icon = FontAwesomeEnum.User,
                    RoleName = "Observer",
                    IsSelected = defaultRole == "Observer"
                },
                 new SfRoleViewModel()
                {
                    Icon = FontAwesomeEnum.UserGear,
                    RoleName = "Maintenance",
                    IsSelected = defaultRole == "Maintenance"
                },
                new SfRoleViewModel()
                {
                    Icon = FontAwesomeEnum.UserGraduate,
                    RoleName = "Specialist",
                    IsSelected = defaultRole == "Specialist"
                }
            };

            // Besides choosing the disclaimer language, GetLanguageFromConfiguration sets the
            // localization culture as a side effect.
            Disclaimer disclaimer = new(GetLanguageFromConfiguration());
            LauncherView launcherView = new();
            LauncherViewModel launcherViewModel = new()
            {
                LauncherWindow = launcherView,
                RoleSelectionHeading = Tool.Properties.Resources.IoLinkTool_SetRoleDP,
                RoleSelectionSubInfo = Tool.Properties.Resources.IoLinkTool_SetRoleSubinfo + "\n\n\n\n\n" +
                                       Tool.Properties.Resources.IoLinkTool_ObserverDesc + "\n\n" +
                                       Tool.Properties.Resources.IoLinkTool_MaintenanceDesc + "\n\n" +
                                       Tool.Properties.Resources.IoLinkTool_SpecialistDesc + "\n\n",
                RoleSelectionRoles = roles,
                AppImage = Current.FindResource("ImageSource.SplashScreen") as ImageSource,
                AppName = Assembly.GetExecutingAssembly().GetName().Name,
                DisclaimerHeading = disclaimer.RegionalDisclaimer.DisclaimerHeader,
                DisclaimerText = disclaimer.RegionalDisclaimer.Disclaimer,
                DisclaimerApprovalMessage = disclaimer.RegionalDisclaimer.ReadAccept,
                CancelString = Tool.Properties.Resources.IoLinkTool_Cancel,
                ConfirmString = Tool.Properties.Resources.IoLinkTool_Confirm,
                SaveString = Tool.Properties.Resources.IoLinkTool_AssumeRole
            };
            launcherView.DataContext = launcherViewModel;

            // ShowDialog blocks until the launcher closes, so the lines below read the user's
            // final selection.
            launcherView.ShowDialog();
            Logger.LogInformation("Disclaimer accept !");

            IRole? role = roles.AsQueryable().Where(x => x.IsSelected).FirstOrDefault();
            // Storing the role in the singleton IAppSettingsService makes it visible to everything
            // resolved from the Prism container later.
            Container.Resolve<IAppSettingsService>().SetRole((role as SfRoleViewModel)!.RoleName);
            Logger.LogInformation("Role is " + (role as SfRoleViewModel)!.RoleName);

            mainWindow.Show();
            splashScreenWindow?.Close();

            // The returned window becomes Prism's shell.
            return mainWindow;
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAppSettingsService, AppSettingsService>();
            // Configuration and LoggerFactory are non-null here only because OnStartup sets them
            // before calling base.OnStartup.
            containerRegistry.RegisterInstance(typeof(IConfiguration), Configuration);
            containerRegistry.RegisterInstance(typeof(ILoggerFactory), LoggerFactory);

            containerRegistry.RegisterSingleton<SettingsService, SettingsService>();
            // One toaster for all, so that the toasts of the clipboard and language services reach
            // the main window's list; one language service, as it sets the culture of WPF once.
            containerRegistry.RegisterSingleton<ToasterService, ToasterService>();
            containerRegistry.RegisterSingleton<LanguageService, LanguageService>();
            containerRegistry.RegisterSingleton<TimelineService, TimelineService>();
            containerRegistry.RegisterSingleton<NotificationService, NotificationService>();
            containerRegistry.RegisterSingleton<ClipboardService, ClipboardService>();
            containerRegistry.RegisterSingleton<DialogService, DialogService>();
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            // Module assemblies are discovered by scanning the executable's folder.
            return new DirectoryModuleCatalog() { ModulePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) };
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            base.ConfigureModuleCatalog(moduleCatalog);

            // These two modules are added explicitly in addition to any found by the directory
            // scan.
            _ = moduleCatalog.AddModule<LANRITRO.IOLink.Tool.Modules.DeviceConnections.DeviceConnectionsModule>();
            _ = moduleCatalog.AddModule<LANRITRO.IOLink.Tool.Modules.Parameterise.ParameteriseModule>();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Flushes buffered Serilog events before the process ends.
            Log.CloseAndFlush();
            base.OnExit(e);
        }

        private static void ConfigureServices(IServiceCollection serviceCollection)
        {
            serviceCollection.AddSingleton<SettingsService>()
                             .AddSingleton<ClipboardService>()
                             .AddSingleton<TimelineService>()
                             .AddSingleton<ToasterService>()
                             .AddSingleton<LanguageService>()
                             .AddSingleton<NotificationService>()
                             .AddSingleton<OkDialogView>()
                             .AddTransient<OkDialogViewModel>()
                             .AddSingleton<MainWindow>()
                             .AddTransient<MainWindowViewModel>()
                             .AddTransient<IDialog, SfDialog>();

            // The dialog service receives the collection to register its view types, and is then
            // itself added as a singleton instance.
            DialogService ds = new DialogService(serviceCollection)
                .Register<WaitIndicatorDialogView>()
                .Register<YesNoDialogView>()
                .Register<ConfirmCancelDialogView>()
                .Register<OkDialogView>();

            _ = serviceCollection.AddSingleton(ds);
        }

        private string GetLanguageFromConfiguration()
        {
            ObservableCollection<string> selectableLanguages = new(Keys.SelectableLanguages);
            // Any UI language code containing "de" maps to "de-DE" and everything else to "en-US",
            // so a German UI gives "de-DE" and French gives "en-US".
            var langInit = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.Contains("de", StringComparison.CurrentCultureIgnoreCase) ? "de-DE" : "en-US";
            // Precedence: a selectable saved user setting wins, then a selectable
            // "LanguageAtProgramStart" entry from the configuration, and otherwise the
            // culture-based guess.
            langInit = selectableLanguages.Contains(Tool.Properties.Settings.Default.Language) ? Tool.Properties.Settings.Default.Language : GetSpecialStringFromConfiguration("LanguageAtProgramStart", langInit, selectableLanguages);
            WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture = new CultureInfo(langInit);
            return langInit;
        }

        private string GetRoleFromConfiguration()
        {
            // Also fills SelectableRoles as a side effect.
            SelectableRoles = new(Keys.SelectableRoles);
            return GetSpecialStringFromConfiguration("RoleAtProgramStart", "None", SelectableRoles);
        }

        private string GetSpecialStringFromConfiguration(string attName, string attDefault, ObservableCollection<string> allowedStrings)
        {
            string value = Configuration != null ? Configuration[attName] : attDefault;
            // The check is exact and case-sensitive, so "de-de" is not accepted for "de-DE". Any
            // value outside allowedStrings falls back to attDefault.
            return allowedStrings.Contains(value) ? value : attDefault;
        }
    }
}
