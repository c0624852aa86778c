using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using Microsoft.Win32;
using LANRITRO.Base;
using LANRITRO.UI.ProjectOverview;

namespace LANRITRO.UI.ProjectOverview.Project
{
	/// <summary>
	/// Interaction logic for TreeViewItemProject.xaml
	/// </summary>
	public class TreeViewItemProject : TreeViewItemBase
	{
		public string ProjectFormat
		{
			get;
			set;
		}

		public string ProjectCreatedAt
		{
			get;
			set;
		}

		public string ProjectCreatedBy
		{
			get;
			set;
		}

		public string ProjectModifiedAt
		{
			get;
			set;
		}

		public string ProjectModifiedBy
		{
			get;
			set;
		}

		public string ProjectSoftwareVersion
		{
			get;
			set;
		}

		/// <summary>
		/// The project the item shows, its devices, and whether it changed since it was saved.
		/// </summary>
		public LANRITRO.Projects.Project LanritroProject { get; set; }

		public LANRITRO.Projects.Devices Devices { get; set; }

		public ConfigurationChangeKeeper ConfigurationChangeKeeper { get; } = new ConfigurationChangeKeeper();

		public TreeViewItemProject()
		{
			InitializeComponent();
			OverviewWindow.Configuration.SetAdapterItem(this);
			OverviewWindow.Configuration.SetAdapterItem(Items.OfType<LANRITRO.UI.ProjectOverview.Devices.TreeViewItemDevices>().FirstOrDefault());
		}

		public override Dictionary<string, object> GetParameter()
		{
			return null;
		}

		public override XElement ToXElement()
		{
			return null;
		}

		protected override void ProcessUpdateConfiguration(object sender, EventArgs e)
		{
		}

		protected override void PropertyChanged()
		{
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
			if (!string.IsNullOrEmpty(filename) && LanritroProject != null)
			{
				try
				{
					XElement xElement = LanritroProject.ToXElement();
					if (xElement != null)
					{
						XDocument xDocument = new XDocument(new XDeclaration("1.0", "utf-8", null));
						xDocument.Add(xElement);
						xDocument.Save(filename);
						ConfigurationChangeKeeper.isDirty = false;
						OverviewWindow.ShowMessageBox(Resource.X28yc + filename + "\" saved successfully !", Resource.F0Gdw, MessageBoxButton.OK);
					}
				}
				catch (Exception ex)
				{
					OverviewWindow.ShowMessageBox(Resource.x4wzH + filename + "\". \r\n" + ex, Resource.aDKtX, MessageBoxButton.OK);
					Log.Error(filename, ex);
				}
			}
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

		[GeneratedCode("PresentationBuildTasks", "6.0.2.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			LoadXamlComponent();
		}

		private void LoadXamlComponent()
		{
			Application.LoadComponent(this, new Uri("/LANRITRO.UI.ProjectOverview.Projects;component/project/treeviewitemproject.xaml", UriKind.Relative));
		}
	}
}
