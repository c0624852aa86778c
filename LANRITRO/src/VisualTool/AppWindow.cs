namespace LANRITRO.VisualTool
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using LANRITRO.Configuration;
	using LANRITRO.ConfigurationData;
	using LANRITRO.IO;
	using LANRITRO.LicenseDialog.WPF.Models;
	using LANRITRO.PlugIn;
	using LANRITRO.UI;
	using LANRITRO.UI.Common;
	using LANRITRO.UI.Connections;
	using LANRITRO.UI.ConnectionWizard;
	using LANRITRO.UI.DevicesInfo;
	using LANRITRO.UI.Interfaces;
	using LANRITRO.UI.Menu;
	using LANRITRO.UI.Menu.Devices.Plvc;
	using LANRITRO.UI.Menu.Projects;
	using LANRITRO.UI.Plvc;
	using LANRITRO.UI.Plvc.PinAssignments;
	using LANRITRO.UI.Plvc.WatchControl;
	using LANRITRO.UI.ProjectOverview;
	using LANRITRO.UI.ProjectOverview.Connections;
	using LANRITRO.UI.ProjectOverview.Devices;
	using LANRITRO.UI.ProjectOverview.Project;
	using LANRITRO.UI.Projects;
	using log4net;
	using MahApps.Metro.Controls;
	using MahApps.Metro.Controls.Dialogs;
	using Key = System.Windows.Input.Key;
	using Settings = LANRITRO.VisualTool.Properties.Settings;
	using UiKey = LANRITRO.UI.Key;

	[SuppressMessage("Style", "IDE0053:Use expression body for lambdas", Justification = "<Pending>")]
	public partial class AppWindow : MetroWindow, IApplicationCloseRequestedEventPublisher, IUpdateEventEventPublisher, IEventPublisherNewStatusMessage, IUiOpenRequestedEventPublisher, INewDeviceRequestedEventPublisher
	{
		/// <summary>
		/// The program as a device of the menus: the tabs that are no PLVC's (home, connections,
		/// projects) are made for it.
		/// </summary>
		private const string ProgramDevice = "LANRITRO VisualTool";
		/// <summary>
		/// Logger is keyed by the declaring type, here AppWindow, so log4net configuration can
		/// filter this window's output by that name.
		/// </summary>
		private static readonly ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

		private static readonly Type thisType = typeof(AppWindow);
		/// <summary>
		/// Bound by the fourth row of the content grid in the XAML. The change callback is empty,
		/// so setting this value only affects layout through that binding.
		/// </summary>
		public static readonly DependencyProperty LogSectionHeightProperty = DependencyProperty.Register(nameof(LogSectionHeight), typeof(double), thisType, new PropertyMetadata(OnLogSectionHeightChanged));
		/// <summary>
		/// Bound by the width of the first grid column, which holds the project and connection
		/// overview tabs.
		/// </summary>
		public static readonly DependencyProperty ProjectSectionWidthProperty = DependencyProperty.Register(nameof(ProjectSectionWidth), typeof(double), thisType, new PropertyMetadata(OnProjectSectionWidthChanged));

		private ConnectionStatus statusConnection;
		private UiManager uiManager;

		private EventHandler eventHandler_ApplicationCloseRequested_;   // See IApplicationCloseRequestedEventPublisher
		private EventHandler eventHandler_UpdateEvent_;                 // See IUpdateEventEventPublisher
		private EventHandler eventHandler_NewStatusMessage_;            // See IEventPublisherNewStatusMessage
		private EventHandler eventHandler_UiOpenRequested_;             // See IUiOpenRequestedEventPublisher

		private Tree treeProjects;
		private Tree treeConnections;

		/// <summary>
		/// The connection of each PLVC the menus are made for ("Connected via: COMx :0xADDR"), by
		/// device id: the tooltip of its menus.
		/// </summary>
		private readonly Dictionary<string, string> menuCaptions = new Dictionary<string, string>();

		/// <summary>Get the app's connection status.</summary>
		public ConnectionStatus StatusConnection
		{
			get => statusConnection;
			set => statusConnection = value;
		}

		/// <summary>Get the UI manager of this instance.</summary>
		public UiManager UiManager
		{
			get => uiManager;
			set => uiManager = value;
		}

		/// <summary>Application close requested event.</summary>
		public event EventHandler ApplicationCloseRequested
		{
			add => eventHandler_ApplicationCloseRequested_ += value;
			remove => eventHandler_ApplicationCloseRequested_ -= value;
		}

		/// <summary>Update event.</summary>
		public event EventHandler UpdateEvent
		{
			add => eventHandler_UpdateEvent_ += value;
			remove => eventHandler_UpdateEvent_ -= value;
		}

		/// <summary>New message event.</summary>
		public event EventHandler NewStatusMessage
		{
			add => eventHandler_NewStatusMessage_ += value;
			remove => eventHandler_NewStatusMessage_ -= value;
		}

		/// <summary>UI open request event.</summary>
		public event EventHandler UiOpenRequested
		{
			add => eventHandler_UiOpenRequested_ += value;
			remove => eventHandler_UiOpenRequested_ -= value;
		}

		/// <summary>A new device: the menus and the devices tree make theirs.</summary>
		public event EventHandler NewDeviceRequested;

		/// <summary>
		/// The window joins the UI manager (the screens it maps, the events it hears and tells),
		/// shows the opened screens as tabs, loads the projects file, makes the menus, starts the
		/// project overview's trees and asks for the disclaimer once shown.
		/// </summary>
		public AppWindow()
		{
			this.InitializeComponent();

			this.Width = Settings.Default.WindowWidth;
			this.Height = Settings.Default.WindowHeight;
			this.ProjectSectionWidth = Settings.Default.ProjectSectionWidth;
			this.LogSectionHeight = Settings.Default.LogSectionHeight;

			this.uiManager = UI.UiManager.Default;
			this.SetUiManagerMapping();
			this.uiManager.SetEventPublisher((IApplicationCloseRequestedEventPublisher)this);
			this.uiManager.SetEventPublisher((IEventPublisherNewStatusMessage)this);
			this.uiManager.SetEventPublisher((INewDeviceRequestedEventPublisher)this);
			this.uiManager.FocusChanged += this.EventHandler_UiManager_FocusChanged;
			this.uiManager.ApplicationClosing += this.EventHandler_UiManager_ApplicationClosing;
			this.uiManager.UpdateEvent += this.EventHandler_UiManager_UpdateEvent;
			this.uiManager.CultureChanged += this.EventHandler_UiManager_CultureChanged;
			this.uiManager.NewDeviceAdded += this.EventHandler_UiManager_NewDeviceAdded;
			MenuTabHome.FeedbackRequested += (sender, e) => this.SendFeedBackEmail();
			this._TabControl.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(UI.UiManager.ListUIs)) { Source = this.uiManager });
			((INotifyCollectionChanged)this.MenuManager.Menus).CollectionChanged += this.EventHandler_Menus_CollectionChanged;

			this.treeProjects = new Tree(new TreeViewItemProjects());
			this.treeConnections = new Tree(new ConnectionsRoot());
			this.ProcessProjectsFile(Settings.Default.ProjectsFile);
			// The menus' devices come before the trees start: the trees' items take each new device
			// of the UI manager as one the connection wizard adds (a device in its event), and the
			// connections' network item throws on one without.
			this.SetMenuManagerMapping();
			this.Start();

			this.Loaded += this.EventHandler_Loaded;
		}

		/// <summary>
		/// The disclaimer once the window shows: accepted, the work goes on; declined or closed, the
		/// program ends.
		/// </summary>
		private async void EventHandler_Loaded(object sender, RoutedEventArgs e)
		{
			if ((this.ShowDisclaimerAsync() is Task<MessageDialogResult> task) && (await task is not (MessageDialogResult.Affirmative or MessageDialogResult.FirstAuxiliary)))
				this.Close();
		}

		private void EventHandler_Menus_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			foreach (MenuTabBase menu in e.NewItems?.OfType<MenuTabBase>() ?? Enumerable.Empty<MenuTabBase>())
			{
				if (menu.IODevice is not null && this.menuCaptions.TryGetValue(menu.IODevice.ProcessName, out string caption))
					menu.ToolTip = caption;
			}
		}

		private static void OnLogSectionHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>Get/set the height of the log section (row index 3 of the content grid).</summary>
		public double LogSectionHeight
		{
			get => (double)GetValue(LogSectionHeightProperty);
			set => SetValue(LogSectionHeightProperty, value);
		}

		private static void OnProjectSectionWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>Get/set the width of the project section (column index 0 of the content grid).</summary>
		public double ProjectSectionWidth
		{
			get => (double)GetValue(ProjectSectionWidthProperty);
			set => SetValue(ProjectSectionWidthProperty, value);
		}

		/// <summary>
		/// Returns null, not a faulted task, when the disclaimer cannot be built or shown, so
		/// callers must check for null before awaiting.
		/// </summary>
		public Task<MessageDialogResult> ShowDisclaimerAsync()
		{
			Task<MessageDialogResult> messageDialogResult;

			Disclaimer.TextModule texts;

			try
			{
				// Reads the language file next to the assembly; a missing or malformed file, or
				// one with no matching language and no "en" entry, throws here and ends up in the
				// catch below.
				Disclaimer disclaimer = new Disclaimer();

				texts = disclaimer.RegionalDisclaimer;

				MetroDialogSettings mds = new MetroDialogSettings()
				{
					AffirmativeButtonText = texts.Accept,
					FirstAuxiliaryButtonText = texts.ReadAccept,
					NegativeButtonText = texts.Decline,
					ColorScheme = MetroDialogColorScheme.Accented,
					CustomResourceDictionary = new ResourceDictionary()
					{
						Source = new Uri(@"LANRITRO.LicenseDialog.WPF;component/themes/styleLicenseDialog.xaml", UriKind.Relative),
					},
					DialogTitleFontSize = 22,
				};

				// Shows four buttons: accept, read-and-accept as the first auxiliary, and decline.
				// The second auxiliary button has no text set in these settings.
				messageDialogResult = this.ShowMessageAsync(texts.DisclaimerHeader, texts.Disclaimer, MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary, mds);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message, ex);

				messageDialogResult = null;
			}

			return messageDialogResult;
		}

		private void Start()
		{
			// Flyouts.

			int mv_FlyoutHead = 0;
			int mv_Flyout = 0;

			// The loop runs on mv_FlyoutHead, not i, and the finally block always advances
			// mv_FlyoutHead. So each head entry is visited once, whether its insert succeeds or
			// throws.
			for (int i = 0; mv_FlyoutHead < this.MenuManager.MetroWindow_FlyoutHead.Count; i++)
			{
				try
				{
					// On success, continue skips the close-flyout step below but still runs the
					// finally. Only a head entry whose action throws makes the next flyout in
					// order get closed.
					this.MenuManager.MetroWindow_FlyoutHead[mv_FlyoutHead].InvokeAction((flyout) =>
					{
						// The lambda captures the loop variable i. It assumes InvokeAction runs
						// the callback before i changes, so each flyout lands at the index of its
						// head entry.
						this.Flyouts.Items.Insert(i, flyout);
					});

					continue;
				}
				catch
				{ // Nothing to do.
				}
				finally
				{
					mv_FlyoutHead++;
				}

				// mv_Flyout only moves forward, so each pass closes the next Flyout after the one
				// handled before, skipping items that are not Flyout.
				while ((mv_Flyout < this.Flyouts.Items.Count) && (this.Flyouts.Items[mv_Flyout] is not Flyout))
					mv_Flyout++;

				if (mv_Flyout < this.Flyouts.Items.Count)
				{
					Flyout menuItemProjectFlyout = (Flyout)this.Flyouts.Items[mv_Flyout];
					menuItemProjectFlyout.IsOpen = false;
				}
			}

			// Closes every remaining Flyout, so none starts open whatever happened to the head
			// entries above.
			while (mv_Flyout < this.Flyouts.Items.Count)
			{
				if (this.Flyouts.Items[mv_Flyout] is Flyout)
				{
					Flyout flyout = (Flyout)this.Flyouts.Items[mv_Flyout];
					flyout.IsOpen = false;
				}

				mv_Flyout++;
			}

			// Tabs.

			for (int i = 0; (i < this.MenuManager.MetroWindow_TabControlHead.Count) && (i < this._TabControl.Items.Count); i++)    // Add tabs before this tab.
			{
				// The loop stops at the smaller of the head count and the current tab count. With
				// an empty tab control nothing is inserted.
				this.MenuManager.MetroWindow_TabControlHead[i].InvokeAction((tab) =>
				{
					this._TabControl.Items.Insert(i, tab);
				});
			}

            // The projects tab is added before the connections tab, because
            // ProjectOverviewItemStart always appends at the end.
            this.ProjectOverviewItemStart(this.ProjectOverviewTabControl, this.treeProjects, UiUtils.GetGuiMessage(GuiMessageIndices.THE_ANTELOPE_PROJECTS_TITLE));
            this.ProjectOverviewItemStart(this.ProjectOverviewTabControl, this.treeConnections, UiUtils.GetGuiMessage(GuiMessageIndices.CONNECTIONS_TITLE));
		}

		private void Stop()
		{
			// Both trees are stopped without a null check; Window_Closing calls this, so both must
			// have been set before the window closes.
			this.treeProjects.Stop();
			this.treeConnections.Stop();
		}

		private void EventHandler_WindowCommand_Click(object sender, RoutedEventArgs e)
		{
			if (ReferenceEquals(sender, this.AccountBtn)) // User account
			{
				new AccountDialog { Owner = this }.ShowDialog();
			}
			else if (ReferenceEquals(sender, this.FeedbackBtn))
			{
				this.SendFeedBackEmail();
			}
			else if (ReferenceEquals(sender, this.LanguageBtn))
			{
				// Toggles between German and English only; any culture other than de-DE switches
				// to de-DE.
				this.UiManager.Culture = new CultureInfo(CultureInfo.CurrentCulture.Name == "de-DE" ? "en-US" : "de-DE");
			}
			else if (ReferenceEquals(sender, this.ContrastBtn))
			{
				// The button caption holds the current mode. "Dark mode" means dark is not active
				// yet, so this click turns it on and the caption flips to the other mode.
				bool isDarkMode = this.ContrastBtn.Content is string content && content == "Dark mode";

				ThemeManager.ThemeResourceReLoad(this, isDarkMode);

				this.ContrastBtn.Content = isDarkMode ? "Normal mode" : "Dark mode";
			}
		}

		private void SendFeedBackEmail()
		{
			string subject = UiUtils.GetGuiMessage(GuiMessageIndices.FEEDBACK);

			string operatingSystem;

			// Pointer size gives the process bitness, not the OS bitness: a 32-bit process on a
			// 64-bit OS reports 32 here.
			bool is64BitOperatingSystem = (IntPtr.Size == 8);

			// With this switch set, the process bitness is reported; otherwise
			// Environment.Is64BitOperatingSystem gives the real OS bitness.
			if (AppContext.TryGetSwitch("Switch.System.Security.Cryptography.UseLegacyFipsThrow", out bool useLegacyFipsThrow) && useLegacyFipsThrow)
			{
				operatingSystem = string.Concat(Environment.OSVersion.ToString(), " ", (is64BitOperatingSystem ? "64" : "32"), "Bit OS");
			}
			else
			{
				operatingSystem = string.Concat(Environment.OSVersion.ToString(), " ", (Environment.Is64BitOperatingSystem ? "64" : "32"), "Bit OS");
			}

			string appVersion = MetaData.VersionOfApplication(this.GetType().Assembly);
			// Assembly.Load throws if either library cannot be resolved, and the feedback mail is
			// then not opened.
			string configurationVersion = MetaData.VersionOfApplication(System.Reflection.Assembly.Load(new AssemblyName(@"LANRITRO.Configuration")));
			string coreVersion = MetaData.VersionOfApplication(System.Reflection.Assembly.Load(new AssemblyName(@"LANRITRO.IO")));

			string body = @"
DISCLAIMER(section to be deleted)
-------------------------------------------
Thank you for helping us to improve the LANRITRO Applicatons by submitting your feedback. To help us resolving your concern promptly, please provide all the information that is requested below.

Note: The more detailed your report, the greater our understanding of the issue, and the better our ability to help and advise on a remedy.

Provide as much information as possible, please include any or all of the below information before submitting your report:
- What were you doing when the issue occurred?
- How did you troubleshoot the issue?
- Is there any error-specific message displayed or logged and the respective date/time when the issue occurred?
- The specific Product name and version/build that is displaying the issue?

Please attach all relevant screenshots including your logs for the report.

PRODUCT INFO(section to be Completed)
--------------------------------------------
- APP NAME AND VERSION	:LANRITRO VisualTool " + appVersion + @"
- CONFIGURATION LIB : " + configurationVersion + @"
- CORE LIBRARY   : " + coreVersion + @"
- USER ACCESS LEVEL : " + ((AccessLevel.Get() is not ulong accesslevel) ? "NULL" : accesslevel.ToString()) + @"
- OPERATING SYSTEM : " + operatingSystem + @"

COMMENTS/NOTES
--------------------
[Please write your comments/notes in the space below or any additional info that needs to be added.]
";

			// Subject and body are escaped with EscapeDataString so line breaks, spaces and
			// ampersands in the template survive the mailto URI. A very long body can exceed what
			// the shell or mail client accepts.
			System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
			{
				FileName = @"mailto:feedback@support.example" + @"?subject=" + Uri.EscapeDataString(subject) + @"&body=" + Uri.EscapeDataString(body),
				UseShellExecute = true,
			});
		}

		private void ProjectOverviewItemStart(TabControl tabControl, Tree tree, string header)
		{
			Type thisType = this.GetType();

			// A missing tab control or tree is logged and skipped, so Start can go on with the
			// other overview tab.
			if ((tabControl is null) || (tree is null))
			{
				Type theType = tree?.GetType();

				log.Warn(MethodBase.GetCurrentMethod()?.DeclaringType?.ToString() + @"." + System.Reflection.MethodBase.GetCurrentMethod()?.Name + @": tabcontrol or tree " + theType?.ToString() + @" is null; can't start this " + thisType?.ToString());
				return;
			}

			try
			{
				// The tree is started before its tab is created; if Start throws, no tab is added
				// for it.
				tree.Start();

				TabItem tabProjects = new TabItem()
				{
					Header = header,
					Content = tree,
				};

				tabControl.Items.Insert(tabControl.Items.Count, tabProjects);
			}
			catch (Exception e)
			{
				log.Error(MethodBase.GetCurrentMethod()?.DeclaringType?.ToString() + @"." + MethodBase.GetCurrentMethod()?.Name + @": " + e.Message, e);
			}
		}

		private void EventHandler_UiManager_FocusChanged(object sender, EventArgs e)
		{
			this.Focus();
			this._TabControl.SelectedItem = sender;
			// The devices screen, as it is opened, shows the devices of the projects (the project
			// overview's): a line each with its id, name, type and connection with port or address.
			if (sender is DevicesInfoImpl devicesInfo)
				devicesInfo.TextDevices = string.Join(Environment.NewLine, ProjectOverviewBase.Default.Configuration.GetDataOfType(TreeViewItemDeviceBase.cLANRITRO_Devices).Select((device) => string.Join("  ",
					new[] { TreeViewItemDeviceBase.cFilter, TreeViewItemDeviceBase.cName, TreeViewItemDeviceBase.cKeyType, TreeViewItemDeviceBase.cConnectionType, "PortName", "IpAddress", "DeviceIndex" }.Select((id) => device[id].Value).Where((value) => !string.IsNullOrEmpty(value)))));
		}

		private void EventHandler_UiManager_ApplicationClosing(object sender, EventArgs e)
		{
			this.Close();
		}

		private void EventHandler_UiManager_UpdateEvent(object sender, EventArgs e)
		{
			if (this.eventHandler_UpdateEvent_ is EventHandler handler)
			{
				// The subscribers run on a thread-pool thread, not on the UI thread, so handlers must
				// dispatch any UI access themselves.
				Task.Run(() => handler(this, e));
			}
		}

		/// <summary>
		/// A PLVC the connection wizard adds (its message, which a devices node configures as the UI
		/// manager hands it on) gets its menus as a PLVC of the projects file does, once the node
		/// has it.
		/// </summary>
		private void EventHandler_UiManager_NewDeviceAdded(object sender, EventArgs e)
		{
			if ((e as LANRITRO.Base.ObjectEventArgs)?.Object is string)
				this.Dispatcher.BeginInvoke(new Action(() => this.SetMenuManagerMappingPlvc(new Dictionary<string, Dictionary<string, object>>())));
		}

		private void EventHandler_UiManager_CultureChanged(
			[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")] object sender,
			[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")] EventArgs e)
		{
			// Only the feedback button caption is re-localized on a culture change; the other
			// window command captions stay as set.
			this.FeedbackBtn.Content = string.Format("{0} e-mail", UiUtils.GetGuiMessage(GuiMessageIndices.FEEDBACK));
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(MethodBase.GetCurrentMethod()?.ReflectedType?.ToString() + @"." + System.Reflection.MethodBase.GetCurrentMethod()?.Name);
			}

			// The open screens are closed, so each ends its work (the terminal gives the link back).
			foreach (IUiId screen in this.uiManager.ListUIs?.OfType<IUiId>().ToList() ?? new List<IUiId>())
				this.uiManager.Close(screen.Id);
			this.Stop();
			Settings.Default.Save();
		}

		private void ProcessProjectsFile(string path)
		{
			string pathPassed = path;

			string mv_Path = path;

			// Falls back to Projects.json in the base directory when no path is given or the path
			// does not resolve to an existing file.
			if ((mv_Path is null) || ((mv_Path = LANRITRO.IO.FileUtils.GetExistingPath(mv_Path)) is null))
			{
				string standardPath = AppDomain.CurrentDomain?.BaseDirectory is string baseDir ? Path.Combine(baseDir, "Projects.json") : "Projects.json";

				Console.WriteLine("AppWindow.ProcessProjectsFile: could not find projects file " + pathPassed + ", will use standard projects file " + standardPath);
				path = standardPath;
			}

			// If the fallback file is also missing, or the tree content is not Projects, the
			// method does nothing and logs nothing.
			if (File.Exists(path) && (this.treeProjects.RootElement is TreeViewItemProjects projects))
			{
				try
				{
					log.Info("Infos about Projects 	- NumberOfProjects: " + projects.Items.Count);

					// An empty project list loads in the mode that tracks created items; otherwise
					// loaded items are tracked. All exceptions are caught and logged below.
					projects.ShowProjects(Projects.ProjectsFile.ExecProjectsFile(
						Path.GetFullPath(path),
						((projects.Items is null) || (0 == projects.Items.Count)) ?
							Projects.ProjectsFile.LoadMode.LoadKeepTrackOfCreatedItems :
							Projects.ProjectsFile.LoadMode.LoadKeepTrackOfLoadedItems,
						this.uiManager).ProjectsAsList);

					log.Info("Projects loaded 	- NumberOfProjects: " + projects.Items.Count);
				}
				catch (Exception exception)
				{
					if (exception is FormatException)
					{
						log.Error(MethodBase.GetCurrentMethod()?.DeclaringType?.ToString() + @"." + MethodBase.GetCurrentMethod()?.Name + @": wrong input format for projects file " + path, exception);
					}
					else if (exception is FileNotFoundException)
					{
						log.Error(MethodBase.GetCurrentMethod()?.DeclaringType?.ToString() + @"." + MethodBase.GetCurrentMethod()?.Name + @": file not found " + path, exception);
					}
					else
					{
						log.Error(MethodBase.GetCurrentMethod()?.DeclaringType?.ToString() + @"." + MethodBase.GetCurrentMethod()?.Name + @": error loading projects file " + path, exception);
					}
				}
			}

		}

		private void PublishStatusMessage(string level, string content)
		{
			// With no subscribers, no event args are created and the message is dropped.
			if (this.eventHandler_NewStatusMessage_ is EventHandler eventHandler)
			{
				eventHandler.Invoke(this, new EventArgsStatus(level, thisType.ToString(), content));
			}
		}

		/// <summary>
		/// The window's size is kept in the settings, which closing the window saves.
		/// </summary>
		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			Settings.Default.WindowWidth = e.NewSize.Width;
			Settings.Default.WindowHeight = e.NewSize.Height;
		}

		/// <summary>
		/// The menus of each PLVC of the projects (the project overview's devices) and the program's
		/// own tabs are registered with the menu manager; the devices then come as new devices.
		/// </summary>
		private void SetMenuManagerMapping()
		{
			Type[] menusProgram = { typeof(MenuTabHome), typeof(MenuTabProjects), typeof(MenuTabProject), typeof(MenuTabDevices), typeof(MenuTabComPorts), typeof(MenuTabComPort), typeof(MenuTabPcanUsbs), typeof(MenuTabPcanUsb) };

			Dictionary<string, Dictionary<string, object>> devices = new Dictionary<string, Dictionary<string, object>> { { ProgramDevice, new Dictionary<string, object>() } };
			foreach (Type menuType in menusProgram)
				this.MenuManager.InitDictUiType(ProgramDevice, menuType);

			// A plug-in's menu tab (its TreeItem) is made for the device of its Guid, which the tools
			// list asks for when it opens the plug-in.
			foreach (IIsVisualToolPlugIn plugIn in Tools.Found.Where((plugIn) => plugIn.TreeItem is not null))
				this.MenuManager.InitDictUiType(plugIn.Guid, plugIn.TreeItem);

			this.SetMenuManagerMappingPlvc(devices);
		}

		/// <summary>
		/// The menus of each PLVC of the projects (the project overview's devices) that has none yet
		/// are registered with the menu manager; these devices and those given then come as new
		/// devices.
		/// </summary>
		private void SetMenuManagerMappingPlvc(Dictionary<string, Dictionary<string, object>> devices)
		{
			Type[] menusPlvc = { typeof(MenuTabPlvcDeviceInfo), typeof(MenuTabPlvcParameter), typeof(MenuTabPlvcTerminal), typeof(MenuTabPlvcScope), typeof(MenuTabPlvcTransmitBinary), typeof(MenuTabPlvcBatchProcessor) };

			foreach (Data device in ProjectOverviewBase.Default.Configuration.GetDataOfType(TreeViewItemDeviceBase.cLANRITRO_Devices).Where((device) => !this.menuCaptions.ContainsKey(device[TreeViewItemDeviceBase.cFilter].Value)))
			{
				string deviceId = device[TreeViewItemDeviceBase.cFilter].Value;
				string serial_port_name = device["PortName"].Value;
				string address = device["DeviceIndex"].Value;
				string com_port_and_address = @"No connection.";

				// The caption names the COM port and address only for a serial connection with a
				// known address; any other case (none, or empty as the wizard's) shows "No connection.".
				if (!string.IsNullOrEmpty(address) && !string.IsNullOrEmpty(serial_port_name))
					com_port_and_address = new StringBuilder
						("Connected via: ").Append(serial_port_name)
						.Append(" :0x").Append(address)
						.ToString();

				this.menuCaptions[deviceId] = com_port_and_address;
				foreach (Type menuType in menusPlvc)
					this.MenuManager.InitDictUiType(deviceId, menuType);
				// The device's tabs start from its connection (MenuTabPlvcBase takes its values by name).
				devices.Add(deviceId, new Dictionary<string, object>
				{
					{ nameof(MenuTabPlvcBase.PortName), serial_port_name },
					{ nameof(MenuTabPlvcBase.IpAddress), device["IpAddress"].Value },
					{ nameof(MenuTabPlvcBase.BaudRate), int.TryParse(device["ConnectionBaudrate"].Value, out int baudRate) ? baudRate : null },
					{ nameof(MenuTabPlvcBase.ConnectionType), device[TreeViewItemDeviceBase.cConnectionType].Value },
				});
			}

			// The menu manager's form of new devices: a button whose tag describes them.
			this.NewDeviceRequested?.Invoke(new Button
			{
				Tag = devices.Select((device) => new Dictionary<string, object>(device.Value)
				{
					{ AssemblyChecksums.DeviceName, device.Key },
					{ AssemblyChecksums.ShallOpen, false },
					{ AssemblyChecksums.IsSimultaneously, false },
				}).ToList(),
			}, EventArgs.Empty);
		}

		/// <summary>
		/// Each screen a menu or the project overview asks for by key (SCREENS.md) is mapped to its type.
		/// </summary>
		private void SetUiManagerMapping()
		{
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.PlvcBatchProcessor, typeof(PlvcBatchProcessor));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.PlvcScope, typeof(PlvcScope));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.PlvcTerminal, typeof(PlvcTerminal));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.PlvcTransmitBinary, typeof(PlvcTransmitBinary));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.WatchControl, typeof(WatchControlTable));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.PlvcDeviceInfo, typeof(PlvcDeviceInfo));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.PlvcPinAssignmentImpl, typeof(PlvcPinAssignmentImpl));
			this.uiManager.SetUserInterfaceMappingForKey("PlvcInputModule", typeof(PlvcPinAssignmentDigitalInput));
			this.uiManager.SetUserInterfaceMappingForKey("PlvcOutputModule", typeof(PlvcPinAssignmentDigitalPWMOutput));
			this.uiManager.SetUserInterfaceMappingForKey("PlvcAnalogInputModule", typeof(PlvcPinAssignmentAnalogValuesViaCanBus));
			this.uiManager.SetUserInterfaceMappingForKey("PlvcAnalogOutputModule", typeof(PlvcPinAssignmentPropValve));
			this.uiManager.SetUserInterfaceMappingForKey("CommunicationSettings", typeof(PlvcUiParamGroup));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.ConnectionWizardManual, typeof(ConnectionWizardManual));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.SystemInfo, typeof(SystemInfo));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.ThreadsInfo, typeof(ThreadsInfo));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.Localization, typeof(LANRITRO.UI.Localization));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.Devices, typeof(DevicesInfoImpl));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.ConnectionsInfoAll, typeof(ConnectionsInfoAll));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.ConnectionInfoSerial, typeof(ConnectionInfoSerial));
			this.uiManager.SetUserInterfaceMappingForKey(LANRITRO.UI.Projects.Key.Projects, typeof(ProjectsUI));
			this.uiManager.SetUserInterfaceMappingForKey(LANRITRO.UI.Projects.Key.Project, typeof(ProjectInfoBase));
			this.uiManager.SetUserInterfaceMappingForKey(UiKey.Tools, typeof(Tools));
			// The screen of each plug-in the tools list finds, by the plug-in's Guid.
			foreach (IIsVisualToolPlugIn plugIn in Tools.Found.Where((plugIn) => plugIn.UserInterface is not null))
				this.uiManager.SetUserInterfaceMappingForKey(plugIn.Guid, plugIn.UserInterface);
			// A device the connection wizard adds gets the devices node's item of its kind.
			LANRITRO.UI.ProjectOverview.Devices.TreeViewItemDevices.Init("plvc", typeof(LANRITRO.UI.ProjectOverview.Devices.Plvc.Device));
		}

		private void EventHandler_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter && Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
				Console.WriteLine("pressed");
		}

		private void TerminalBtn_Click(object sender, RoutedEventArgs e)
		{
			ProcessStartInfo psi = new ProcessStartInfo
			{
				FileName = @"PLVCTerminal.exe"
			};

			Process p = new Process()
			{
				StartInfo = psi
			};

			// The terminal is started by a relative file name, resolved against the working
			// directory. The Process object is not disposed or waited on.
			p.Start();
		}
	}
}
