using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using Microsoft.Win32;
using LANRITRO.Base;
using LANRITRO.Configuration;
using LANRITRO.Projects;
using LANRITRO.UI.ProjectOverview;
using LANRITRO.UI.ProjectOverview.Devices;

namespace LANRITRO.UI.ProjectOverview.Project
{
	using Devices = LANRITRO.Projects.Devices;
	using Project = LANRITRO.Projects.Project;

	/// <summary>
	/// Interaction logic for TreeViewItemProjects.xaml
	/// </summary>
	public class TreeViewItemProjects : TreeViewItemBase
	{
		private static Dictionary<string, Type> dictDeviceTypeTreeViewItemType = new Dictionary<string, Type>();

		public string ProjectsFilename
		{
			get;
			private set;
		}

		public TreeViewItemProjects()
		{
			InitializeComponent();
			OverviewWindow.Configuration.SetAdapterItem(this);
		}

		public static bool Init(string key, Type type)
		{
			return true;
		}

		public override Dictionary<string, object> GetParameter()
		{
			return null;
		}

		protected override void ProcessUpdateEvent(object sender, EventArgs e)
		{
			if (!(e is EventArgsUpdate eventArgsUpdate))
			{
				return;
			}
			object updated = eventArgsUpdate.Value;
			if (updated == null)
			{
				updated = eventArgsUpdate.Item;
			}
			if (!(sender is string path) || !(path == Resource.BBBrp))
			{
				return;
			}
			Type type = updated.GetType();
			if (!typeof(IList<Project>).IsAssignableFrom(type))
			{
				if (typeof(Devices).IsAssignableFrom(type))
				{
					ProcessUpdateEvent_Devices(OverviewWindow.Configuration.GetAdapterItem(typeof(TreeViewItemProject).FullName) as TreeViewItemProject, updated as Devices);
				}
				else if (typeof(Device).IsAssignableFrom(type))
				{
					ProcessUpdateEvent_Device(OverviewWindow.Configuration.GetAdapterItem(typeof(TreeViewItemDevices).FullName) as TreeViewItemDevices, updated as Device);
				}
			}
			else if (OverviewWindow.Configuration.GetAdapterItem(GetType().FullName) is TreeViewItemProjects treeViewItemProjects)
			{
				ProcessUpdateEvent_Projects(treeViewItemProjects, updated as IList<Project>);
				if (eventArgsUpdate.Queue == UpdateQueue.REVERSE)
				{
					MouseButtonEventArgs mouseDown = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
					treeViewItemProjects.Dispatcher.Invoke(delegate
					{
						Root_MouseDown(treeViewItemProjects, mouseDown);
					}, DispatcherPriority.Send);
				}
			}
		}

		/// <summary>
		/// The projects loaded (the program's projects file), each with its devices.
		/// </summary>
		public void ShowProjects(IList<Project> projects)
		{
			ProcessUpdateEvent_Projects(this, projects);
		}

		private void ProcessUpdateEvent_Projects(TreeViewItemProjects treeViewItemProjects, IList<Project> projects)
		{
			treeViewItemProjects.Root.Items.Clear();
			if (projects == null)
			{
				return;
			}
			Dispatcher.InvokeAsync(delegate
			{
				int index = 0;
				while (index < projects.Count)
				{
					ProcessUpdateEvent_Project(treeViewItemProjects, projects[index]);
					index++;
				}
			}, DispatcherPriority.Send);
		}

		private void ProcessUpdateEvent_Project(TreeViewItemProjects treeViewItemProjects, Project project)
		{
			if (project != null)
			{
				TreeViewItemProject treeViewItemProject = new TreeViewItemProject();
				treeViewItemProject.Init(null);
				treeViewItemProject.Root.Header = project.ProjectId;
				treeViewItemProject.Root.Tag = project;
				treeViewItemProject.LanritroProject = project;
				treeViewItemProject.ProjectFormat = project.ProjectFormat;
				treeViewItemProject.ProjectCreatedAt = project.ProjectCreatedAt;
				treeViewItemProject.ProjectCreatedBy = project.ProjectCreatedBy;
				treeViewItemProject.ProjectModifiedAt = project.ProjectModifiedAt;
				treeViewItemProject.ProjectModifiedBy = project.ProjectModifiedBy;
				treeViewItemProject.ProjectSoftwareVersion = project.ProjectSoftwareVersion;
				treeViewItemProjects.AddChild(treeViewItemProject);
				ProcessUpdateEvent_Devices(treeViewItemProject, project.Devices);
			}
		}

		private void ProcessUpdateEvent_Devices(TreeViewItemProject treeViewItemProject, Devices devices)
		{
			if (devices != null && treeViewItemProject != null && treeViewItemProject.Root is TreeViewItemProject rootProject && OverviewWindow.Configuration.GetAdapterItem(typeof(TreeViewItemDevices).FullName) is TreeViewItemDevices treeViewItemDevices)
			{
				rootProject.Devices = devices;
				foreach (Device item in devices)
				{
					ProcessUpdateEvent_Device(treeViewItemDevices, item);
				}
			}
		}

		private void ProcessUpdateEvent_Device(TreeViewItemDevices devices, Device device)
		{
			// A device of a type the devices node has an item for (a PLVC) gets that item, which
			// takes the device's configuration and starts it.
			if (device != null && !devices.AddItem(ViewModel.Configuration[device.DeviceId]))
			{
				string baseDeviceSuffix = Resource.Ha45V + device.BaseDevice + Resource.vJ9IK + device.Extension1 + "]";
				TreeViewItemDevice treeViewItemDevice = new TreeViewItemDevice();
				treeViewItemDevice.Init(null);
				treeViewItemDevice.Root.Header = device.DeviceName + Resource.hz9LG + device.ConnectionType + Resource.ufPue + device.DeviceIndex + Resource.D34wQ + device.DeviceType + baseDeviceSuffix;
				treeViewItemDevice.Root.Tag = device;
				treeViewItemDevice.Parameter["DevicesDevice"] = device;
				devices.Root.Items.Add(treeViewItemDevice.Root);
			}
		}

		protected override void ProcessCommandEvent(object sender, EventArgs e)
		{
			if (e is EventArgsCommand eventArgsCommand)
			{
				ushort commandId = eventArgsCommand.Command.CommandId;
				if (commandId == Resource.Nx6w7)
				{
					ProcessCommandProjectsSave();
				}
			}
			// The project menu's Export all (a command from a thread of its own; the dialogs are the tree's).
			else if (Equals(((e as ObjectEventArgs)?.Object as Dictionary<string, object>)?.Get(LANRITRO.Base.Key.Command), LANRITRO.UI.Key.Command.Project.ProjectsSaveProjectTree))
			{
				Dispatcher.Invoke(ProcessCommandProjectsSave);
			}
		}

		private void ProcessCommandProjectsSave()
		{
			if (OverviewWindow.IsOnline())
			{
				MessageBoxResult messageBoxResult = OverviewWindow.ShowMessageBox(Resource.ywW2D, Resource.F0Gdw, MessageBoxButton.YesNo);
				if (messageBoxResult == MessageBoxResult.No)
				{
					return;
				}
			}
			string filename = GetFilename(Resource.vJhgx);
			// Every project of the tree, in the projects file's format (LANRITRO.Projects.Projects).
			List<TreeViewItemProject> treeViewItemProjects = base.Root.Items.OfType<TreeViewItemProject>().Where(p => p.LanritroProject != null).ToList();
			if (!string.IsNullOrEmpty(filename) && treeViewItemProjects.Count > 0)
			{
				try
				{
					// Each project with its devices as its devices node holds them now: a PLVC's data of
					// the configuration (the wizard's, a port chosen in its tab), another's as loaded.
					treeViewItemProjects.ForEach(p => OverviewWindow.SetDevices(p.LanritroProject, p.Items.OfType<TreeViewItemDevices>().SelectMany(d => d.Items.OfType<TreeViewItemDeviceBase>())
						.Select(d => d.Tag is Device device ? device.Data : ViewModel.Configuration[d.UniqueIndex])));
					LANRITRO.Projects.Projects projects = new LANRITRO.Projects.Projects();
					projects.ProjectsAsList.AddRange(treeViewItemProjects.Select(p => p.LanritroProject));
					projects.Save(filename);
					treeViewItemProjects.ForEach(p => p.ConfigurationChangeKeeper.isDirty = false);
					OverviewWindow.ShowMessageBox(Resource.X28yc + filename + "\" saved successfully !", Resource.F0Gdw, MessageBoxButton.OK);
				}
				catch (Exception ex)
				{
					OverviewWindow.ShowMessageBox(Resource.x4wzH + filename + "\". \r\n" + ex, Resource.aDKtX, MessageBoxButton.OK);
					Log.Error(filename, ex);
				}
			}
		}

		protected override void ProcessCultureChanged(CultureInfo cultureInfo)
		{
		}

		private static string GetFilename(string defaultextension)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.DefaultExt = defaultextension;
			saveFileDialog.Filter = "XML|*.xml.project;*.xml;*.project";
			saveFileDialog.ValidateNames = true;
			saveFileDialog.CreatePrompt = false;
			saveFileDialog.OverwritePrompt = false;
			saveFileDialog.FileName = OverviewWindow.Configuration.Filename;
			saveFileDialog.InitialDirectory = ((!string.IsNullOrEmpty(saveFileDialog.FileName)) ? Path.GetDirectoryName(saveFileDialog.FileName) : Environment.CurrentDirectory);
			string result = null;
			if (saveFileDialog.ShowDialog() == true)
			{
				OverviewWindow.Configuration.Filename = saveFileDialog.FileName;
				result = OverviewWindow.Configuration.Filename;
				Logger.Log("root project \"" + result + "\" selected");
			}
			else
			{
				MessageBox.Show(Resource.nAotn + saveFileDialog.FileName + "\" !", Resource.dwhQC);
				Logger.Warning("could not access root project \"" + saveFileDialog.FileName + "\" !", new StackTrace());
			}
			return result;
		}

		public override XElement ToXElement()
		{
			return null;
		}

		private object GetHeader()
		{
			StackPanel stackPanel = new StackPanel();
			stackPanel.Orientation = Orientation.Horizontal;
			Image element = new Image
			{
				Source = new BitmapImage(new Uri(Resource.YGyVA, UriKind.Relative)),
				Height = 11.0,
				Margin = new Thickness(0.0, 0.0, 0.0, 0.0),
				Stretch = Stretch.Fill,
				StretchDirection = StretchDirection.UpOnly,
				VerticalAlignment = VerticalAlignment.Center,
				HorizontalAlignment = HorizontalAlignment.Left
			};
			stackPanel.Children.Add(element);
			return stackPanel;
		}

		[GeneratedCode("PresentationBuildTasks", "6.0.2.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			Application.LoadComponent(this, new Uri("/LANRITRO.UI.ProjectOverview.Projects;component/project/treeviewitemprojects.xaml", UriKind.Relative));
		}

		private void Root_MouseDown(object sender, MouseButtonEventArgs e)
		{
		}
	}
}
