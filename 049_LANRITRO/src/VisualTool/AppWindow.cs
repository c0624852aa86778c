namespace LANRITRO.VisualTool
{
	using System;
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
	using System.Windows.Input;
	using LANRITRO.IO;
	using LANRITRO.LicenseDialog.WPF.Models;
	using LANRITRO.UI;
	using LANRITRO.UI.Common;
	using LANRITRO.UI.Devices.Plvc.Parameter;
	using LANRITRO.UI.Devices.Plvc.Scope;
	using LANRITRO.UI.Devices.Plvc.Terminal;
	using LANRITRO.UI.Devices.Plvc.TransmitBinary;
	using LANRITRO.UI.Interfaces;
	using LANRITRO.UI.Plvc;
	using LANRITRO.UI.ProjectOverview;
	using log4net;
	using MahApps.Metro.Controls;
	using MahApps.Metro.Controls.Dialogs;

	[SuppressMessage("Style", "IDE0053:Use expression body for lambdas", Justification = "<Pending>")]
	public partial class AppWindow : MetroWindow, IApplicationCloseRequestedEventPublisher, IUpdateEventEventPublisher, IEventPublisherNewStatusMessage, IUiOpenRequestedEventPublisher
	{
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

		public AppWindow()
		{
			this.InitializeComponent();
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

			Disclaimer.TextModule text;

			try
			{
				// Reads the language file next to the assembly; a missing or malformed file, or
				// one with no matching language and no "en" entry, throws here and ends up in the
				// catch below.
				Disclaimer disclaimer = new Disclaimer();

				text = disclaimer.RegionalDisclaimer;

				MetroDialogSettings mds = new MetroDialogSettings()
				{
					AffirmativeButtonText = text.Accept,
					FirstAuxiliaryButtonText = text.ReadAccept,
					NegativeButtonText = text.Decline,
					ColorScheme = MetroDialogColorScheme.Accented,
					CustomResourceDictionary = new ResourceDictionary()
					{
						Source = new Uri(@"LANRITRO.LicenseDialog.WPF;component/themes/styleLicenseDialog.xaml", UriKind.Relative),
					},
					DialogTitleFontSize = 22,
				};

				// Shows four buttons: accept, read-and-accept as the first auxiliary, and decline.
				// The second auxiliary button has no text set in these settings.
				messageDialogResult = this.ShowMessageAsync(text.DisclaimerHeader, text.Disclaimer, MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary, mds);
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
			AppWindow self = this;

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
					this.MenuManager.MetroWindow_FlyoutHead[mv_FlyoutHead].InvokeAction((_1) =>
					{
						// The lambda captures the loop variable i. It assumes InvokeAction runs
						// the callback before i changes, so each flyout lands at the index of its
						// head entry.
						self.Flyouts.Items.Insert(i, _1);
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
				this.MenuManager.MetroWindow_TabControlHead[i].InvokeAction((_1) =>
				{
					self._TabControl.Items.Insert(i, _1);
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
				// The account form opens only for a PLVC UI manager with a connection, a target
				// and a user hierarchy; if any link is missing the click does nothing.
				if ((this.uiManager is not UiManagerPlvc uiManagerPlvc) || (uiManagerPlvc.Connection is not Connection connectionPlvc) || (connectionPlvc.Target is not Target targetPlvc) || (targetPlvc.UserHierarchy is not UserManagement5.Users userHierarchy))
				{
					return;
				}

				UserManagement.UserRowViewModel userRowViewModel = userHierarchy.CurrentUser;

				if ((userRowViewModel is null) || (userRowViewModel.Data is not UserManagement.User user))
				{
					return;
				}

				UserManagement.User.OpenUserAccountForm(user.uid);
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

			string aw = MetaData.VersionOfApplication(this.GetType().Assembly);
			// Assembly.Load throws if either library cannot be resolved, and the feedback mail is
			// then not opened.
			string bw = MetaData.VersionOfApplication(System.Reflection.Assembly.Load(new AssemblyName(@"LANRITRO.Configuration")));
			string cw = MetaData.VersionOfApplication(System.Reflection.Assembly.Load(new AssemblyName(@"LANRITRO.IO")));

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
- APP NAME AND VERSION	:LANRITRO VisualTool " + aw + @"
- CONFIGURATION LIB : " + bw + @"
- CORE LIBRARY   : " + cw + @"
- USER ACCESS LEVEL : " + ((this.StatusConnection is null) || (this.StatusConnection.accesslevel_parameter is not ulong accesslevel) ? "NULL" : accesslevel.ToString()) + @"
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
			AppWindow self = this;

			Type thisType = self.GetType();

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
		}

		private void EventHandler_UiManager_ApplicationClosing(object sender, EventArgs e)
		{
			this.Close();
		}

		private void EventHandler_UiManager_AccessLevelChanged(object sender, EventArgs e)
		{
			if (e is not ClientDataEvent clientDataEvent)
			{
				log.Warn(MethodBase.GetCurrentMethod()?.DeclaringType?.ToString() + @"." + System.Reflection.MethodBase.GetCurrentMethod()?.Name + @": e is not ClientDataEvent clientDataEvent");
			}
			else
			{
				// A missing message or UInt64 gives null, which is logged as a warning and changes
				// no menu.
				this.ProcessAccessLevelChanged(clientDataEvent.Message?.UInt64);
			}
		}

		private void ProcessAccessLevelChanged(ulong? accesslevel)
		{
			AppWindow self = this;

			if (accesslevel is null)
			{
				log.Warn(MethodBase.GetCurrentMethod()?.DeclaringType?.ToString() + @"." + System.Reflection.MethodBase.GetCurrentMethod()?.Name + @": accesslevel is null");
			}
			else
			{
				this.MenuManager?.MenuItemAdministrationHead?.InvokeAction((_1) =>
				{
					// Permission flags are masked off so only level bits remain, compared below.
					// An item is shown when the user level is at least that value, and hidden
					// otherwise; hidden items still take up layout space.
					int accessmask = _1.accessmask.Value & ~(AccessType.ReadWrite | AccessType.Create | AccessType.Delete | AccessType.Unchangedable);

					ulong accesslevelReceived = (ulong)accessmask;

					self.MenuManager.MenuItemAdministration.AccessLevelReceived = accesslevelReceived;
					_1.AccessLevelReceived = accesslevelReceived;
					_1.Visibility = (accesslevel.Value >= accesslevelReceived) ? Visibility.Visible : Visibility.Hidden;
				});

				self.MenuManager?.MenuItemProject?.InvokeAction((_1) =>
				{
					// The project menu level is ORed with each device item's own level, so a
					// device needs the higher bits of both. For example, 0x10 | 0x04 gives 0x14.
					int accessmask = _1.accessmask.Value & ~(AccessType.ReadWrite | AccessType.Create | AccessType.Delete);
					// The foreach casts every child to MenuPlvcDevice, so any other item type here
					// throws InvalidCastException.
					foreach (MenuPlvcDevice menuItem in _1.Items)
					{
						// display MenuItemDevices for DeviceType PLVC only
						if (menuItem is IMenuPlvcDevice imenuPlvcDevice)
						{
							int menuItemAccessMask = menuItem.accessmask.Value & ~(AccessType.ReadWrite | AccessType.Create | AccessType.Delete);

							int finalAccessMask = accessmask | menuItemAccessMask;

							ulong accesslevelReceived = (ulong)finalAccessMask;

							menuItem.AccessLevelReceived = accesslevelReceived;
							imenuPlvcDevice.MenuParameter.MenuItemDeviceInfoSystem.AccessLevelReceived = accesslevelReceived;
							imenuPlvcDevice.MenuParameter.MenuItemDeviceInfoBoard.AccessLevelReceived = accesslevelReceived;
							menuItem.Visibility = (accesslevel.Value >= accesslevelReceived) ? Visibility.Visible : Visibility.Hidden;
						}
					}
				});

				self.MenuManager?.MenuItemMonitorsTargetRegisterItem?.InvokeAction((_1) =>
				{
					// Same masking as the administration menu, including Unchangedable; this level
					// is also copied to the target-register monitor menu.
					int accessmaskItem = _1.accessmask.Value & ~(AccessType.ReadWrite | AccessType.Create | AccessType.Delete | AccessType.Unchangedable);

					ulong accesslevelReceivedItem = (ulong)accessmaskItem;

					self.MenuManager.MenuItemMonitorTargetRegister.AccessLevelReceived = accesslevelReceivedItem;
					_1.AccessLevelReceived = accesslevelReceivedItem;
					_1.Visibility = (accesslevel.Value >= accesslevelReceivedItem) ? Visibility.Visible : Visibility.Hidden;
				});

				self.MenuManager?.MenuItemHelpStuff?.InvokeAction((_1) =>
				{
					// Unlike the administration and register menus, Unchangedable is not masked
					// here, so it stays part of the level compared below.
					int accessmask = _1.accessmask.Value & ~(AccessType.ReadWrite | AccessType.Create | AccessType.Delete);
					foreach (MenuItem menuItem in _1.Items)
					{
						int menuItemAccessMask = menuItem.accessmask.Value & ~(AccessType.ReadWrite | AccessType.Create | AccessType.Delete);

						int finalAccessMask = accessmask | menuItemAccessMask;

						ulong accesslevelReceived = (ulong)finalAccessMask;

						menuItem.AccessLevelReceived = accesslevelReceived;
						menuItem.Visibility = (accesslevel.Value >= accesslevelReceived) ? Visibility.Visible : Visibility.Hidden;
					}
				});
			}
		}

		private void EventHandler_UiManager_UpdateEvent(object sender, EventArgs e)
		{
			AppWindow self = this;

			if (self.eventHandler_UpdateEvent_ is EventHandler _1)
			{
				// The subscribers run on a thread-pool thread through BeginInvoke, not on the UI
				// thread, so handlers must dispatch any UI access themselves.
				_1.BeginInvoke(self, e, (asyncResult) =>
				{
					asyncResult?.AsyncWaitHandle?.WaitOne();
				}, null);
			}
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

			this.Stop();
		}

		private void ProcessProjectsFile(string path)
		{
			string pathPassed = path;

			string mv_Path = path;

			// Falls back to Projects.json in the base directory when no path is given or the path
			// does not resolve to an existing file.
			if ((mv_Path is null) || ((mv_Path = LANRITRO.IO.FileUtils.GetExistingPath(mv_Path)) is null))
			{
				string path2 = AppDomain.CurrentDomain?.BaseDirectory is string baseDir ? Path.Combine(baseDir, "Projects.json") : "Projects.json";

				Console.WriteLine("AppWindow.ProcessProjectsFile: could not find projects file " + pathPassed + ", will use standard projects file " + path2);
				path = path2;
			}

			// If the fallback file is also missing, or the tree content is not Projects, the
			// method does nothing and logs nothing.
			if (File.Exists(path) && (this.treeProjects.Content is UI.ProjectOverview.Projects projects))
			{
				try
				{
					log.Info("Infos about Projects 	- NumberOfProjects: " + projects.NumberOfProjects + " " + projects.NumberOfProjectTreeItems);

					// An empty project list loads in the mode that tracks created items; otherwise
					// loaded items are tracked. All exceptions are caught and logged below.
					Projects.ProjectsFile.ExecProjectsFile(
						Path.GetFullPath(path),
						((projects.Items is null) || (0 == projects.Items.Count)) ?
							Projects.ProjectsFile.LoadMode.LoadKeepTrackOfCreatedItems :
							Projects.ProjectsFile.LoadMode.LoadKeepTrackOfLoadedItems,
						this.uiManager);

					log.Info("Projects loaded 	- NumberOfProjects: " + projects.NumberOfProjects + " " + projects.NumberOfProjectTreeItems);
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
			AppWindow self = this;

			// With no subscribers, no event args are created and the message is dropped.
			if (self.eventHandler_NewStatusMessage_ is EventHandler eventHandler)
			{
				EventArgsContent eventArgsNewStatusMessage = EventArgsContent.Create(typeof(EventArgsContent), (email, identification) =>
				{
					EventArgsContent eventArgs = new EventArgsContent();

					eventArgs.Content = level + ": " + content;

					return eventArgs;
				});

				eventHandler.Invoke(self, eventArgsNewStatusMessage);
			}
		}

		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			ControlCommon.SetFaderByConnectedProject(
				this.Content is not null,
				this.MenuManager is not null,
				this.MenuManager?.MenuManagerDevice is not null,
				this.MenuManager?.MenuManagerDevice?.MenuItemProject is not null,
				this.MenuManager?.MenuManagerDevice?.MenuItemProject?.Items.Count ?? 0,
				this.Content,
				this.uiManager?.Culture?.IdUserInterface);
		}

		private void SetMenuManagerMapping()
		{
			if (this.uiManager is not UiManagerPlvc uiManagerPlvc)
			{
				return;
			}

			IDevicePlvc[] devices = uiManagerPlvc.DevicePlvc;

			IMenuPlvcDevice[] menus = devices.Select((device1) =>
			{
				PlvcDeviceViewModel plvcDeviceVModel = device1.PlvcDeviceVModel;

				// Each device's view model is pushed into every device, so the update runs n times
				// n for n devices.
				foreach (IDevicePlvc? device2 in devices)
				{
					// map device info here, because we are able to get installed modules now from device1 ...
					device2.UpdateDeviceInfo(plvcDeviceVModel);
				}

				PlvcDeviceViewModel.ConnectionInfo connectionInfo = plvcDeviceVModel.Connection;

				Status? deviceStatus = device1?.DeviceStatus;
				PlvcAddress? address = deviceStatus?.address;

				OpenConnectionViaSerialPort true_connection = plvcDeviceVModel.ConnectionObject as OpenConnectionViaSerialPort;
				string com_port_and_address = @"No connection.";

				// The caption names the COM port and address only for a serial connection with a
				// known address; any other case shows "No connection.".
				if (address is not null && true_connection is not null && true_connection.SerialPortName is string serial_port_name)
					com_port_and_address = new StringBuilder
						("Connected via: ").Append(serial_port_name)
						.Append(" :0x").Append(deviceStatus.address)
						.ToString();

				IMenuPlvcDevice imenuPlvcDevice = new MenuPlvcDevice(
					com_port_and_address,
					device1,
					plvcDeviceVModel,
					this.uiManager,
					new UserRight(this.StatusConnection));
				return imenuPlvcDevice;
			})
			.ToArray();

			this.MenuManager.MenuManagerDevice.MenusDevice = menus;
		}

		private void SetUiManagerMapping()
		{
			if (this.uiManager is UiManagerPlvc uiManagerPlvc && uiManagerPlvc.Connection is Connection)
			{
				IControlsPlvcParameter controlsPlvcParameter = (from x in uiManagerPlvc.DevicePlvc
																  where x is not null && x.ControlsPlvc is IControlsPlvcParameter && x.Name.Equals("MyPLVC1")
																  select (IControlsPlvcParameter)x.ControlsPlvc).FirstOrDefault();

				// Register Tabs
				foreach (MenuItemBasic menuItemMonitorsTargetRegisterItem in this.MenuManager.MenuManagerExtensionPlvcParameter.MenuItemMonitorsTargetRegisterItems)
				{
					if (UiUtils.GetTabItemContent(
						controlsPlvcParameter,
						true,
						uiManagerPlvc.Devices.Where((p) => p.Type is IO.DeviceType.PLVC).ToArray(),
						menuItemMonitorsTargetRegisterItem,
						this.uiManager,
						uiManagerPlvc.ClientGui,
						this.MenuManager) is TabItem tabItemHead)
					{
						// A missing default TabItem style throws and stops building the remaining
						// register tabs.
						tabItemHead.Style = (Application.Current.FindResource(typeof(TabItem)) as Style) ?? throw new InvalidCastException(@"Application.Current.FindResource(typeof(TabItem) as Style) is null");

                        menuItemMonitorsTargetRegisterItem.IsCheckedByHost = false;
						menuItemMonitorsTargetRegisterItem.IsEnabled = true;

						this.Flyouts.Items.Add(UiUtils.GenerateFlyout(tabItemHead));
					}
				}
			}
		}

		private void SetTabControlHeaderStyle(ItemsControl itemscontrol, bool hideHeaders)
		{
			if (this.uiManager is not UiManagerPlvc uiManagerPlvc || uiManagerPlvc.Connection is not Connection)
				return;

			foreach (TabItem tabItem in this.MenuManager.MenuManagerExtensionPlvcParameter.MenuItemMonitorsTargetRegisterItems.Select((_) =>
			{
				TabItem tabItem = new TabItem();
				if (hideHeaders)
				{
					// template style
					Style style = itemscontrol.TryFindResource(new ComponentResourceKey(typeof(UserControlRegister), "Level1TabItemStyle")) as Style ?? throw new InvalidCastException(@"Application.Current.FindResource(typeof(TabItem) as Style) is null");


					// hides level0 tabheader, leaving an tabitemcontrol with only the content (level1 header is also used as treeview item header)
					tabItem.Style = style;
				}

				return tabItem;
			}))
			{
				// Inserting each new item at index 0 puts them in reverse order of the register
				// items.
				itemscontrol.Items.Insert(0, tabItem);
			}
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
