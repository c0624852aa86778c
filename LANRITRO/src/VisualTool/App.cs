/*
 * Gates the WPF start of the program and then relays events between the UI core, the devices and
 * its own subscribers. OnStartup runs its checks in order: a single instance through a named
 * system mutex (or a listed user name), a valid domain, the configuration and the PCAN driver. It
 * then checks the licence, moves the access-level passwords from a licence file into the settings
 * and applies a saved authentication. Only after that does it wire the UiManager and AccessLevel
 * events and show the main window. Afterwards, UI commands are looked up in a dictionary built in
 * the constructor and run as device or serial IO scans. Unhandled exceptions save the processing
 * data as a backup and usually end the program.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using log4net;
using log4net.Appender;
using LANRITRO.Configuration;
using LANRITRO.Base;
using LANRITRO.IO;
using LANRITRO.IO.Environment;
using LANRITRO.VisualTool.Processing;
using LANRITRO.UI;
using LANRITRO.UI.Base;
using LANRITRO.UI.Base.Messages;
using LANRITRO.Logging;
using LANRITRO.Devices.WMI;
using LANRITRO.Base.Interfaces;
using LANRITRO.IO.Interfaces;
using LANRITRO.Xml;
using LANRITRO.UI.Interfaces;
using LANRITRO.LicenseDialog.WPF;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using LANRITRO.Devices.Plvc;
using Microsoft.Win32;
using ResourcesApp = LANRITRO.VisualTool.Resources.Main;
using SettingsManager = LANRITRO.VisualTool.Properties.Settings;

namespace LANRITRO.VisualTool
{
    public partial class App : IConnectionDeviceStatusChangedEventPublisher, IDataOutEventPublisher, IDeviceStatusChangedEventPublisher, IEventPublisherAccessLevelChanged, IEventPublisherCultureChanged, IUiOpenRequestedEventPublisher
    {
        /// <summary>
        /// Class logger created in the static constructor; each log call first checks the matching
        /// level flag, so a disabled level costs no message formatting.
        /// </summary>
        private static readonly ILog log;
        /// <summary>
        /// System-wide named mutex; GotMutex waits on it, and getting it within the timeout marks
        /// this instance as the single one.
        /// </summary>
        private static readonly Mutex mutex;
        /// <summary>
        /// Domains accepted in OnStartup, compared case-insensitively with
        /// Environment.UserDomainName.
        /// </summary>
        private readonly List<string> validDomains;
        /// <summary>
        /// Windows closed when the UiManager reports ApplicationClosing; OnStartup adds the main
        /// window to it.
        /// </summary>
        private readonly List<Window> windows;
        /// <summary>
        /// Maps a command name to its handler; the current-culture case-insensitive comparer lets
        /// "devicesscanstart" match as well.
        /// </summary>
        private Dictionary<string, Action<EventArgs>> dictCommandAction;
        /// <summary>
        /// Users for whom OnStartup writes a rolling log file; the lookup ignores case.
        /// </summary>
        private readonly List<string> userNamesThatEnableLogging;
        /// <summary>
        /// Users who may start even when their domain is not in validDomains.
        /// </summary>
        private readonly List<string> userNamesThatDisableDomainCheck;
        /// <summary>
        /// Users who may start even while another instance holds the mutex.
        /// </summary>
        private readonly List<string> userNamesThatDisableSingletonCheck;
        /// <summary>
        /// Key and vector (next field) handed to ProcessSavedAuthentication to decrypt the saved
        /// authentication settings.
        /// </summary>
        private readonly byte[] encryptionKey;
        private readonly byte[] encryptionInitVector;

        /// <summary>
        /// event fires after the culture (language) has changed
        /// </summary>
        public event EventHandler CultureChanged;

        /// <summary>
        /// application title
        /// </summary>
        public string AppTitle { get; private set; }

        /// <summary>
        /// indicate whether the app instance is running as the only instance 
        /// </summary>
        public bool AppInstanceIsSingleton { get; private set; }

        /// <summary>
        /// Fires after either User's or Operator's AccessLevel has changed
        /// </summary>
        public event EventHandler AccessLevelChanged;

        /// <summary>
        /// Fires after the connection status change.
        /// </summary>
        public event EventHandler DeviceStatusChanged;

        /// <summary>
        /// Raised by EventHandler_ConnectionDeviceStatusChanged with the sender's arguments, and by
        /// MigrateUserSettings with ApplicationRestartRequestedEventArgs when the settings upgrade
        /// fails.
        /// </summary>
        public event EventHandler ConnectionDeviceStatusChanged;

        /// <summary>
        /// Declared for IDataOutEventPublisher.
        /// </summary>
        public event EventHandler DataOutEvent;

        /// <summary>
        /// Fired when a required ui is not open
        /// </summary>
        public event EventHandler UiOpenRequested;

        /**************************************************************************************************************/

        static App()
        {
            log = LogManager.GetLogger(typeof(App));
            // The mutex is created without taking ownership (false); ownership comes only from the
            // wait in GotMutex.
            mutex = new Mutex(false, "{F4842036-F3D0-47B2-A644-CB16D19E5274}");
        }

        public App()
        {
            this.AppTitle = "server:on";
            this.validDomains = new List<string>
            {
                "CORP-NORTH",
                "CORP-SOUTH"
            };
            // Assumed true until OnStartup recomputes it from the mutex and the user list.
            this.AppInstanceIsSingleton = true;
            this.windows = new List<Window>();
            // The command dictionary does not depend on the lists assigned below, so building it
            // here is independent of their order.
            this.InitDictCommandAction();
            // Each list holds the same names; OnStartup consults each one for its own check.
            this.userNamesThatEnableLogging = new List<string>
               {"a.user",
                "b.user",
                "c.user",
                "d.user",
                "e.user",
                "f.user",
                "g.user",
                "h.user",
                "i.user"
            };
            this.userNamesThatDisableDomainCheck = new List<string>
            {
                "a.user",
                "b.user",
                "c.user",
                "d.user",
                "e.user",
                "f.user",
                "g.user",
                "h.user",
                "i.user"
            };
            this.userNamesThatDisableSingletonCheck = new List<string>
            {
                "a.user",
                "b.user",
                "c.user",
                "d.user",
                "e.user",
                "f.user",
                "g.user",
                "h.user",
                "i.user"
            };
            this.encryptionKey = new byte[32];
            this.encryptionInitVector = new byte[8];
        }

        /// <summary>
        /// The start: one instance, a user of the valid domains, the configuration (settings,
        /// culture, access level), the PCAN driver, the licence, the passwords and the saved
        /// authentication; then the program joins the UI manager and shows its window. A failed
        /// step ends the program.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // The base call comes first, so Startup event handlers run before any of the checks
            // below.
            base.OnStartup(e);
            // Windows before the main window (the licence dialog) do not end the program.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // Relative paths of the program (the licence directory, the terminal) are those of its
            // folder, wherever it was started from.
            Environment.CurrentDirectory = AppContext.BaseDirectory;

            // One user name is used for all three list lookups, each case-insensitive.
            string userName = Environment.UserName;
            // The log goes to the configuration directory, named after the base-name setting plus
            // ".log".
            if (this.userNamesThatEnableLogging.Contains(userName, StringComparer.OrdinalIgnoreCase))
                Helper.InitRollingFileAppender(Path.Combine(FileSystemManager.DefaultEnvironment.ConfigurationDirectory, SettingsManager.Default.LanritroVtBaseName + ".log"));

            // Waits up to 5 s for the mutex; only when that fails does the user list decide, so a
            // listed user still waits the full 5 s while another instance runs.
            this.AppInstanceIsSingleton = App.GotMutex(5) || this.userNamesThatDisableSingletonCheck.Contains(userName, StringComparer.OrdinalIgnoreCase);
            // The conditions short-circuit left to right: a failed check skips the later ones, so
            // InitConfiguration (which installs the exception handlers) and the PCAN load run only
            // for an accepted instance and domain. CheckPcanDriver reports failure as a non-null
            // message.
            if (this.AppInstanceIsSingleton == false
                || (this.validDomains.Contains(Environment.UserDomainName, StringComparer.OrdinalIgnoreCase) == false && this.userNamesThatDisableDomainCheck.Contains(userName, StringComparer.OrdinalIgnoreCase) == false)
                || App.IsOperatingSystemValid() == false
                || this.InitConfiguration() == false
                || this.CheckPcanDriver() != null)
            {
                if (LANRITRO.VisualTool.App.log.IsErrorEnabled == true)
                    LANRITRO.VisualTool.App.log.Error("start refused: singleton " + this.AppInstanceIsSingleton + ", domain " + Environment.UserDomainName + ", user " + userName);
                // With ShutdownMode still OnExplicitShutdown, only this call ends the program;
                // return keeps the rest of OnStartup from running.
                this.Shutdown();
                return;
            }

            // A false islicensed ends the start. setpasswords set means a licence file was found
            // in the directory; a non-null path is the file the dialog wrote.
            this.CheckLicense(out bool islicensed, out bool setpasswords, out string path);
            if (islicensed == false)
            {
                this.Shutdown();
                return;
            }
            // The passwords of the access levels come from the licence file: the one the dialog
            // wrote, else the one found in the licence directory.
            if (setpasswords || path != null)
            {
                // Without a dialog path, the single file matching CustomVT.*.lic in the licence
                // directory is used; GetLicenseFileName yields "" when none or several match,
                // which makes GetPassword throw into the catch below.
                string licenseFile = path ?? App.GetLicenseFileName(Environment.ExpandEnvironmentVariables(SettingsManager.Default.LanritroVtLicenseDirectory), "CustomVT.*.lic");
                try
                {
                    // All three passwords are read before SetPasswords runs, so a failed read
                    // stores none of them; the error is logged and the start continues.
                    App.SetPasswords(App.GetPasswordEngineer(licenseFile), App.GetPasswordMaintenance(licenseFile), App.GetPasswordOperator(licenseFile));
                }
                catch (Exception ex)
                {
                    if (LANRITRO.VisualTool.App.log.IsErrorEnabled == true)
                        LANRITRO.VisualTool.App.log.Error(ex.Message, ex);
                }
            }
            // Applied only when both saved values are non-empty.
            if (SettingsManager.Default.AuthenticationLevel != "" && SettingsManager.Default.Authentication != "")
                App.ProcessSavedAuthentication(SettingsManager.Default.AuthenticationLevel, SettingsManager.Default.Authentication, this.encryptionKey, this.encryptionInitVector);

            // Subscribes the PnP watcher and the UiOpenRequested relay before the UiManager
            // publishers are set.
            this.Application_Startup();
            // The UiManager gets this app as publisher of UI open requests and Devices as
            // publisher of status messages.
            UiManager.Default.SetEventPublisher((IUiOpenRequestedEventPublisher)this);
            UiManager.Default.SetEventPublisher((IEventPublisherNewStatusMessage)Devices.Default);
            UiManager.Default.ApplicationClosing += this.EventHandler_UiManager_ApplicationClosing;
            UiManager.Default.ApplicationRestartRequested += this.EventHandler_UiManager_ApplicationRestartRequested;
            UiManager.Default.CommandEvent += this.EventHandler_UiManager_CommandEvent;
            // AccessLevel changes are forwarded and may cancel scans (see
            // EventHandler_Configuration_AccessLevelChanged).
            AccessLevel.AccessLevelChanged += this.EventHandler_Configuration_AccessLevelChanged;

            AppWindow appWindow = new AppWindow();
            this.windows.Add(appWindow);
            this.MainWindow = appWindow;
            // Switched only after MainWindow is set, so from now on closing the main window ends
            // the program.
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
            appWindow.Show();
        }

        /// <summary>
        /// check the PCAN driver is properly installed and if the .NET assembly can be loaded
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CheckPcanDriver()
        {
            string error;
            try
            {
                // Throws when the driver or its .NET assembly cannot be loaded; null then means
                // success.
                PCANBasicClassLoader.Load();
                error = null;
            }
            catch (Exception ex)
            {
                // The resource text stores line breaks as literal "\r\n" sequences, replaced here
                // by real ones; the exception message and stack trace are appended in parentheses.
                error = ResourcesApp.Exception_Pcan.Replace("\\r\\n", "\r\n") + "(" + ex.Message + "\r\n" + ex.StackTrace + ")";
                string hint = ResourcesApp.Connections_PCAN_NoMultipleLanritroPCANConnectionsAllowed + "\r\n";
                // A start with a "restarted" command-line argument (an exact array element match)
                // shows the error without the multiple-connections hint.
                if (Environment.GetCommandLineArgs().Contains("restarted"))
                    hint = "";
                MessageBox.Show(hint + error, "LANRITRO.OS", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Ends the program here; OnStartup also calls Shutdown when it sees the non-null
                // result.
                this.Shutdown();
            }
            return error;
        }

        /// <summary>
        /// checks and returns the license state
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckLicense(out bool islicensed, out bool setpasswords, out string path)
        {
            // do the license checking
            string pathDirectory;

            // Defaults for the outputs; each branch below sets path.
            islicensed = false;
            setpasswords = false;
            // The setting is passed through CType.NS with "" and trimmed; an empty result means no
            // licence directory is configured.
            pathDirectory = ((string)CType.NS(SettingsManager.Default.LanritroVtLicenseDirectory, (object)"")).Trim();
            // No directory configured counts as licensed, with no passwords to set and no path.
            if (pathDirectory.Length == 0)
            {
                if (LANRITRO.VisualTool.App.log.IsDebugEnabled == true)
                    LANRITRO.VisualTool.App.log.Debug((object)string.Format(ResourcesApp.Logging_Debug_License_DirectoryNotSpecified, (object)"LanritroVtLicenseDirectory"));
                islicensed = true;
                path = null;
            }
            else
            {
                // Environment variables such as %LOCALAPPDATA% in the setting are expanded before
                // the existence check.
                pathDirectory = Environment.ExpandEnvironmentVariables(pathDirectory);
                // A configured but missing directory is logged as an error yet still counts as
                // licensed, without passwords.
                if (System.IO.Directory.Exists(pathDirectory) == false)
                {
                    if (LANRITRO.VisualTool.App.log.IsErrorEnabled == true)
                        LANRITRO.VisualTool.App.log.Error((object)string.Format(ResourcesApp.Exception_DirectoryNotFound_SettingsEntry, (object)"LanritroVtLicenseDirectory", (object)pathDirectory));
                    islicensed = true;
                    path = null;
                }
                else
                {
                    // Exactly one matching file is needed; with zero or several,
                    // GetLicenseFileName returns "" and the dialog is shown.
                    if (App.GetLicenseFileName(pathDirectory, "CustomVT.*.lic").Length != 0)
                    {
                        // in this case we have a pre-written customvt.demo.si.lic - license file
                        // in the predefined license directory, so we do NOT show any license dialog
                        islicensed = true;
                        setpasswords = true;
                        path = null;
                    }
                    else
                    {
                        using (LicenseDialog.WPF.LicenseDialog licenseDialog = new LicenseDialog.WPF.LicenseDialog())
                        {
                            // Only %LOCALAPPDATA% is replaced in the configuration directory
                            // setting; the file is named after the base-name setting plus ".lic",
                            // and this path is what OnStartup later reads passwords from.
                            licenseDialog.Path = Path.Combine(((string)SettingsManager.Default.LanritroVtConfigurationDirectory).Replace("%LOCALAPPDATA%", Environment.GetEnvironmentVariable("LOCALAPPDATA")), SettingsManager.Default.LanritroVtBaseName + ".lic");
                            licenseDialog.AutoDetectIp = false;
                            licenseDialog.ValidateBeforeClose = false;
                            licenseDialog.RelaxedComputerNameCheck = true;

                            // At the start the dialog is the program's first window, which WPF makes
                            // its MainWindow: a window cannot own itself.
                            if (this.MainWindow != licenseDialog)
                                licenseDialog.Owner = (Window)this.MainWindow;
                            // ShowDialog returns bool?; true gives 1, false or null gives 0.
                            int num = licenseDialog.ShowDialog() == true ? 1 : 0;

                            // Licensed only when the dialog was confirmed and SizeHasChanged is
                            // true.
                            islicensed = (num != 0) && licenseDialog.SizeHasChanged == true;
                            // The dialog's path is returned even when unlicensed; OnStartup ends
                            // the program first in that case.
                            path = licenseDialog.Path;
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MigrateUserSettings()
        {
            // Runs only while SettingsUpgradeRequired is true; saving it as false below keeps the
            // migration from repeating on the next start.
            if (SettingsManager.Default.SettingsUpgradeRequired)
            {
                if (LANRITRO.VisualTool.App.log.IsInfoEnabled == true)
                    LANRITRO.VisualTool.App.log.Info(ResourcesApp.Logging_Info_MigrateUserSettings);
                try
                {
                    // From the defaults, the earlier version's settings are taken over.
                    SettingsManager.Default.Reset();
                    // Upgrade copies the earlier version's stored values over the defaults just
                    // restored by Reset.
                    SettingsManager.Default.Upgrade();
                    SettingsManager.Default.SettingsUpgradeRequired = false;
                    SettingsManager.Default.Save();
                }
                catch (Exception ex)
                {
                    if (LANRITRO.VisualTool.App.log.IsErrorEnabled == true)
                        LANRITRO.VisualTool.App.log.Error(string.Format(ResourcesApp.Exception_SettingsMaintenanceException, ResourcesApp.MessageBox_Information, "SettingsManager.Default"), ex);
                    MessageBox.Show(string.Format(ResourcesApp.Exception_SettingsMaintenanceException, ResourcesApp.MessageBox_Information, "SettingsManager.Default"), ResourcesApp.MessageBox_Information, MessageBoxButton.OK);
                    // On failure the user is told, and ConnectionDeviceStatusChanged is raised
                    // with ApplicationRestartRequestedEventArgs carrying "restarted".
                    EventHandler connectionDeviceStatusChanged = this.ConnectionDeviceStatusChanged;
                    if (connectionDeviceStatusChanged != null)
                        connectionDeviceStatusChanged(this, new ApplicationRestartRequestedEventArgs("restarted"));
                }
            }
        }


        /// <summary>
        /// <para>reads and initializes configuration which is in use by underlying classes</para>
        /// <para>global exception handlers are set up here</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InitConfiguration()
        {
            // Migration errors are ignored so the start goes on with whatever configuration
            // exists.
            try { Configuration.Migrate(); } catch (Exception ex) { }

            // User settings are migrated before the culture and access level are read from them.
            this.MigrateUserSettings();

            // Both InitConfiguration_Culture and InitAccessLevel return true on every path, so
            // these early returns are reached only if they change.
            if (this.InitConfiguration_Culture() == false)
                return false;

            if (this.InitAccessLevel() == false)
                return false;

            // The handlers are installed only after configuration succeeds; exceptions earlier in
            // OnStartup do not reach them.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.ApplicationDispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(this.CurrentDomainUnhandledException);

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InitConfiguration_Culture()
        {
                // Fallback culture used when the language setting cannot be applied.
                CultureInfo cultureInfo = new CultureInfo("en-US");
            try
            {
                // The language key goes to both managers and both thread cultures; an unknown name
                // makes GetCultureInfo throw, and the catch then sets all four to en-US, replacing
                // values already assigned.
                ResxManager.Default.staticLanguage = SettingsManager.Default.LanritroVtLanguageKey;
                CultureManager.Default.staticLanguage = SettingsManager.Default.LanritroVtLanguageKey;
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(SettingsManager.Default.LanritroVtLanguageKey);
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(SettingsManager.Default.LanritroVtLanguageKey);
            }
            catch (Exception ex)
            {
                ResxManager.Default.staticLanguage = cultureInfo.Name;
                CultureManager.Default.staticLanguage = cultureInfo.Name;
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InitAccessLevel()
        {
            // The role of the setting (Engineer, Maintenance, Operator, Observer) sets its allowance.
            switch (SettingsManager.Default.LanritroVtAccessLevel?.ToLowerInvariant())
            {
                case "engineer": AccessLevel.SetEngineer(); break;
                case "operator": AccessLevel.SetOperator(); break;
                case "observer": AccessLevel.SetObserver(); break;
                default: AccessLevel.SetMaintenance(); break;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitDictCommandAction()
        {
                // Keys match case-insensitively under the current culture.
                this.dictCommandAction = new Dictionary<string, Action<EventArgs>>(StringComparer.CurrentCultureIgnoreCase);
                // Keys are the enum member names from ToString, which
                // EventHandler_UiManager_CommandEvent compares with the command string.
                this.dictCommandAction.Add(XmlCommandType.DevicesScanStart.ToString(), (e) => { ProcessCommandScanForDevicesPlvcCan(e); });
                this.dictCommandAction.Add(XmlCommandType.IoHwScanStart.ToString(), (e) => { ProcessCommandScanForIoEndpointsSerial(e); });
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Application_Startup()
        {
            try
            {
                // A failed subscription (the WMI watcher unavailable) is logged, and the program
                // runs without USB PnP updates.
                EventWatcherManager.Default.InstanceOperationEvent_Win32_PnpEntity += this.EventHandler_EventWatcherManager_InstanceOperationEvent_Win32_PnpEntity;
            }
            catch (Exception ex)
            {
                if (LANRITRO.VisualTool.App.log.IsErrorEnabled == true)
                    LANRITRO.VisualTool.App.log.Error(ResourcesApp.Exception_EventWatcherManagerInitUnavailable, ex);
            }
            // Relays each UiManager open request through RequestUi; exceptions there, including a
            // failed cast of e, are logged rather than passed on.
            UiManager.Default.UiOpenRequested += (sender, e) =>
            {
                try
                {
                    this.RequestUi((UiOpenRequestedEventArgs)e);
                }
                catch (Exception ex)
                {
                    // With error logging off, the exception is dropped silently.
                    if (LANRITRO.VisualTool.App.log.IsErrorEnabled == false)
                        return;
                    LANRITRO.VisualTool.App.log.Error(string.Format(ResourcesApp.Exception_UiRequestError, ((UiOpenRequestedEventArgs)e).Type), ex);
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Application_Exit(object sender, ExitEventArgs e) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplicationDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking it handled stops WPF's default termination, so ShowUnhandeledException
            // decides whether to shut down.
            e.Handled = true;
            this.ShowUnhandeledException(e.Exception);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // An exception that reaches this handler cannot be marked handled, and the runtime may
            // still end the process after the handler returns.
            this.ShowUnhandeledException((Exception)e.ExceptionObject);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowUnhandeledException(Exception ex)
        {
            // When processing data is present, it is written as a compressed XML backup before the
            // message box.
            object exceptionData = ProcessingManager.DefaultEnvironment.ExceptionData;
            string backupMessage = string.Empty;
            string backupNote;
            if (exceptionData != null)
            {
                try
                {
                    // FileMode.Create overwrites an earlier backup; FileShare.None keeps others
                    // from opening it during the write.
                    using (FileStream fileStream = new FileStream(FileSystemManager.DefaultEnvironment.BackupFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        // Serialized with the object's runtime type through the GZip stream, so
                        // the backup holds the actual data class.
                        using (Stream stream = GZip.Compress(fileStream))
                            new XmlSerializer(exceptionData.GetType()).Serialize(stream, exceptionData);
                    }
                    // %FILENAME% is replaced by the backup path and \n by \r\n for the message
                    // box.
                    backupMessage = ResourcesApp.MessageBox_BackupSaved.Replace("%FILENAME%", FileSystemManager.DefaultEnvironment.BackupFileName).Replace("\n", "\r\n");
                }
                catch (Exception saveException)
                {
                    // A failed save puts the exception's message in place of the saved-backup
                    // text.
                    backupMessage = saveException.Message;
                }
                // Line breaks frame the note so it stands apart between the default text and the
                // exception message.
                backupNote = "\r\n" + ResourcesApp.MessageBox_BackupSaveFailure + backupMessage.Trim() + "\r\n\r\n";
            }
            else
                backupNote = "\r\n";

            if (LANRITRO.VisualTool.App.log.IsFatalEnabled == true)
                LANRITRO.VisualTool.App.log.Fatal("runtime exception", ex);
            // Blocks until OK is pressed; only then is the decision to continue or shut down made.
            MessageBox.Show(ResourcesApp.Exception_Default + backupNote + ex.Message + "\r\n\r\n" + ex.StackTrace + "\r\n", ResourcesApp.MessageBox_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
            // When the message contains both of these fragments, the program keeps running; any
            // other exception ends it.
            if (ex.Message.Contains("Im Zugriff auf den Pfad") == true && ex.Message.Contains("verweigert") == true)
                return;
            this.Shutdown();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_EventWatcherManager_InstanceOperationEvent_Win32_PnpEntity(object sender, EventArgs e)
        {
            // Only Created and Deleted actions change anything; other actions are ignored.
            switch (((Win32_PnpEventArgs)e).Data.Action)
            {
                case ManagementEventAction.Created:
                    // The service of Win32_PnpEntity.Reference is compared case-insensitively with
                    // "CU2016"; on a match the emulated connections' USB status is set to true,
                    // and on Deleted to false.
                    if (string.Compare(Win32_PnpEntity.Reference.Service, "CU2016", true) != 0)
                        break;
                    Devices.Default.EmulatedConnections.SetUsbStatus(true);
                    break;
                case ManagementEventAction.Deleted:
                    if (string.Compare(Win32_PnpEntity.Reference.Service, "CU2016", true) != 0)
                        break;
                    Devices.Default.EmulatedConnections.SetUsbStatus(false);
                    break;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_UiManager_ApplicationClosing(object sender, EventArgs e)
        {
            // Closes each tracked window; closing the main window ends the program through
            // ShutdownMode.OnMainWindowClose.
            foreach (Window window in this.windows)
            {
                window.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_UiManager_ApplicationRestartRequested(object sender, EventArgs e)
        {
            this.ProcessApplicationRestartRequested();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessApplicationRestartRequested()
        {
            // Starts the process built by RestartApplication.Construct; this handler does not
            // itself close the running instance.
            new Process(RestartApplication.Construct()).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_UiManager_CommandEvent(object sender, EventArgs e)
        {
            // A command comes as the UI core's dictionary (UiCommandEventArgs, a menu's CommandArgs).
            string command = ((e as ObjectEventArgs)?.Object as Dictionary<string, object>)?.Get(LANRITRO.Base.Key.Command) as string;
            Action<EventArgs> action;

            // Missing or unknown commands are ignored; the handler receives the original arguments
            // so it can read the dictionary again.
            if (command != null && this.dictCommandAction.TryGetValue(command, out action))
                action(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_Configuration_AccessLevelChanged(object sender, EventArgs e)
        {
            // Subscribers receive a new empty EventArgs, not the level; the local copy guards
            // against an unsubscribe between the null check and the call.
            EventHandler accessLevelChanged = this.AccessLevelChanged;
            if (accessLevelChanged != null)
                accessLevelChanged(sender, new EventArgs());
            // The role now in force: the operator's and the maintenance's (service) scans stop.
            switch ((e as AccessLevelChangedEventArgs)?.AuthenticationLevel)
            {
                case "Operator":
                    Devices.Default.ScanForDevicesPlvcCan_Cancel("Visualization");
                    break;
                case "Maintenance":
                    Devices.Default.ScanForDevicesPlvcCan_Cancel("Service");
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_ConnectionDeviceStatusChanged(object sender, EventArgs e)
        {
            // Forwards the sender and arguments unchanged; the local copy keeps the null check and
            // the call on the same delegate.
            EventHandler connectionDeviceStatusChanged = this.ConnectionDeviceStatusChanged;
            if (connectionDeviceStatusChanged == null)
                return;
            connectionDeviceStatusChanged(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_DeviceStatusChanged(object sender, EventArgs e)
        {
            // Same forwarding pattern as for connection status changes.
            EventHandler deviceStatusChanged = this.DeviceStatusChanged;
            if (deviceStatusChanged == null)
                return;
            deviceStatusChanged(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EventHandler_Configuration_CultureChanged(object sender, EventArgs e)
        {
            EventHandler cultureChanged = this.CultureChanged;
            if (cultureChanged == null)
                return;
            // Subscribers receive a new empty EventArgs instead of the original arguments.
            cultureChanged(sender, new EventArgs());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessCommandScanForDevicesPlvcCan(EventArgs e)
        {
            // Cancelling first leaves at most one "Visualization" scan running; the command
            // dictionary, or null when e carries none, becomes the scan's parameters.
            Devices.Default.ScanForDevicesPlvcCan_Cancel("Visualization");
            Devices.Default.ScanForDevicesPlvcCan_Execute("Visualization", (e as ObjectEventArgs)?.Object as Dictionary<string, object>);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessCommandScanForIoEndpointsSerial(EventArgs e)
        {
            // Same cancel-then-start order for the serial IO endpoint scan, which takes no
            // parameters.
            IoManager.Default.ScanForIoEndpointsSerial_Cancel();
            IoManager.Default.ScanForIoEndpointsSerial_Execute();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GotMutex(byte seconds)
        {
            try
            {
                // The byte is widened to int, e.g. 5 gives a 5000 ms wait, at most 255 000 ms;
                // true means this thread now owns the mutex.
                if (App.mutex.WaitOne(seconds * 1000) == false)
                    return false;
            }
            catch (AbandonedMutexException ex)
            {
                if (LANRITRO.VisualTool.App.log.IsErrorEnabled == true)
                    LANRITRO.VisualTool.App.log.Error(ResourcesApp.Exception_Singleton, ex);
            }
            catch (Exception ex)
            {
                if (LANRITRO.VisualTool.App.log.IsErrorEnabled == true)
                    LANRITRO.VisualTool.App.log.Error(ResourcesApp.Exception_Singleton, ex);
                // Any other error counts as not acquired.
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetPasswords(string passwordEngineer, string passwordMaintenance, string passwordOperator)
        {
            try
            {
                // The mask is cleared around the three Encrypt calls and restored before the
                // settings are saved.
                string requiredWildcardMask = AesCrypt.ExecuteWithRequiredWildcardMask;
                AesCrypt.ExecuteWithRequiredWildcardMask = (string)null;
                SettingsManager.Default.LanritroUmUserAccessLevelEngineer = AesCrypt.Encrypt(passwordEngineer);
                SettingsManager.Default.LanritroUmUserAccessLevelMaintenance = AesCrypt.Encrypt(passwordMaintenance);
                SettingsManager.Default.LanritroUmUserAccessLevelOperator = AesCrypt.Encrypt(passwordOperator);
                AesCrypt.ExecuteWithRequiredWildcardMask = requiredWildcardMask;
                SettingsManager.Default.Save();
            }
            catch (Exception ex)
            {
                // A missing file is logged as information; any other exception goes to the catch
                // in OnStartup.
                if (!(ex is FileNotFoundException))
                    throw;
                else if (LANRITRO.VisualTool.App.log.IsInfoEnabled == true)
                    LANRITRO.VisualTool.App.log.Info(ResourcesApp.Logging_Info_LicenseNotSpecified);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPasswordEngineer(string path)
        {
            // Each of the three getters returns GetPassword for the same path, so all three yield
            // the same string.
            return App.GetPassword(path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPasswordMaintenance(string path)
        {
            return App.GetPassword(path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPasswordOperator(string path)
        {
            return App.GetPassword(path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPassword(string path)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The tag is the five characters starting one before the first dot of the
                    // path; a path without a dot gives start -2, and Substring throws.
                    string tagName = path.Substring(path.IndexOf(".") - 1, 5);
                    if (tagName == ".sec.")
                        return ((string)Element.ValueOf(XElement.Load((Stream)fileStream).Element(XName.Get("licenseContent")).Element(XName.Get("license")), tagName)).Trim();
                    return ((string)Element.ValueOf(XElement.Load((Stream)fileStream), tagName)).Trim();
                }
            }
            catch (Exception ex)
            {
                // A missing file becomes a plain Exception naming the path; other errors are
                // rethrown unchanged.
                if (ex is FileNotFoundException)
                    throw new Exception(string.Format(ResourcesApp.Exception_LicenseFileDoesNotExist, (object)path));
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetChecksum(byte[] bytes)
        {
            // The bytes become a bit string with spaces removed.
            return StringHelper.ToString(BitsHelper.ToBits(bytes), false).Replace(" ", "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetLicenseFileName(string pathDirectory, string searchPattern)
        {
            try
            {
                // Only a single match is returned; zero or several matches, or any error such as a
                // missing directory, give "". Two files CustomVT.a.lic and CustomVT.b.lic also
                // give "".
                string[] files = Directory.GetFiles(pathDirectory, searchPattern);
                if (files.Length == 1)
                    return files[0];
            }
            catch { }
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RequestUi(UiOpenRequestedEventArgs request)
        {
            EventHandler eventHandler = this.UiOpenRequested;
            if (eventHandler == null)
                return;
            // A new argument object with this app as sender carries the request's dictionary; a
            // non-dictionary Object makes the cast throw into the relay's catch.
            eventHandler(this, new UiOpenRequestedEventArgs((Dictionary<string, object>)request.Object));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckStringForChars(string value, IEnumerable<char> invalidchars)
        {
            foreach (char ch in invalidchars)
            {
                // Returns true at the first character found in value; an empty set of characters
                // gives false.
                if (value.IndexOf(ch) > -1)
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StorePassword(Dictionary<string, object> dict, byte[] encryptionKey, byte[] encryptionInitVector)
        {
            // Open, store, save and close run in this order; an exception in between skips Close.
            ConfigurationStore.Default.Open(ConfigurationStore.Mode.ReadWrite);

            // A copy of the dictionary is stored under the "user.VisualTool" section.
            ConfigurationStore.Default.File.StoreValues("user.VisualTool", dict.ToDictionary(item => item.Key, item => item.Value));
            ConfigurationStore.Default.Save();

            ConfigurationStore.Default.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ProcessSavedAuthentication(string authenticationLevel, string authentication, byte[] encryptionKey, byte[] encryptionInitVector)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine("Processing Saved Authentication");

                // Each value is Base64-decoded here, decoded from Base64 again by
                // FromBase64Transform, then AES-decrypted in ECB mode and read as text.
                using (var ms = new MemoryStream(Convert.FromBase64String(authenticationLevel)))
                {
                    using (var cs = new CryptoStream(ms, new FromBase64Transform(), CryptoStreamMode.Read))
                    {
                        using (var cipher = new AesCryptoServiceProvider())
                        {
                            cipher.KeySize = 128;
                            cipher.Key = encryptionKey;
                            cipher.IV = encryptionInitVector;
                            cipher.Mode = CipherMode.ECB;

                            using (var transform = cipher.CreateDecryptor())
                            {
                                using (var dec = new StreamReader(new CryptoStream(cs, transform, CryptoStreamMode.Read)))
                                    authenticationLevel = dec.ReadToEnd();
                            }

                            cipher.Clear();
                        }
                    }
                }

                using (var ms = new MemoryStream(Convert.FromBase64String(authentication)))
                {
                    using (var cs = new CryptoStream(ms, new FromBase64Transform(), CryptoStreamMode.Read))
                    {
                        using (var cipher = new AesCryptoServiceProvider())
                        {
                            cipher.KeySize = 128;
                            cipher.Key = encryptionKey;
                            cipher.IV = encryptionInitVector;
                            cipher.Mode = CipherMode.ECB;

                            using (var transform = cipher.CreateDecryptor())
                            {
                                using (var dec = new StreamReader(new CryptoStream(cs, transform, CryptoStreamMode.Read)))
                                    authentication = dec.ReadToEnd();
                            }

                            cipher.Clear();
                        }
                    }
                }

                // Case-sensitive comparisons with the three level names; a matching level's stored
                // password is replaced only when one is already stored (non-empty).
                if (string.Compare(authenticationLevel, "Engineer") == 0)
                {
                    if (SettingsManager.Default.LanritroUmUserAccessLevelEngineer != "")
                        SettingsManager.Default.LanritroUmUserAccessLevelEngineer = AesCrypt.Encrypt(authentication);
                }
                if (string.Compare(authenticationLevel, "Maintenance") == 0)
                {
                    if (SettingsManager.Default.LanritroUmUserAccessLevelMaintenance != "")
                        SettingsManager.Default.LanritroUmUserAccessLevelMaintenance = AesCrypt.Encrypt(authentication);
                }
                if (string.Compare(authenticationLevel, "Operator") == 0)
                {
                    if (SettingsManager.Default.LanritroUmUserAccessLevelOperator != "")
                        SettingsManager.Default.LanritroUmUserAccessLevelOperator = AesCrypt.Encrypt(authentication);
                }
                // The settings are saved once, after all three checks.
                SettingsManager.Default.Save();
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsOperatingSystemValid()
        {
            // Returns true, so the operating-system condition in OnStartup never refuses a start.
            return true;
        }
    }
}
