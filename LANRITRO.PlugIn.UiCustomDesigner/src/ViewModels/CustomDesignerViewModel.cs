/*
 * Holds a project loaded from XML, the device chosen in it, and one ElementViewModel per device,
 * cached so edits survive switching between devices. Choosing a device first fills
 * ElementViewModel.deviceParameters from configuration, filtered to that device's pin assignments.
 * It then reuses the cached element or builds one from the device's custom UI data. Saving writes
 * each cached element back into its device, replacing that device's existing custom UI entries,
 * and then writes the whole project to a chosen file. Loading replaces the project and resets the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LANRITRO.PlugIn.UiCustomDesigner.Commands;
using Microsoft.Win32;
using System.Xml.Linq;
using LANRITRO.Projects;
using LANRITRO.Configuration;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.ConfigurationData;
using Device = LANRITRO.Projects.Device;
using RelayCommand = LANRITRO.UI.MVVM.Commands.Generic.CommandBase;

namespace LANRITRO.PlugIn.UiCustomDesigner.ViewModels
{
    class CustomDesignerViewModel : BaseViewModel
    {
		public Action<object> OnError { get; set; }

		/// <summary>
		/// Holds only devices that have been selected at least once, so saving rewrites the data of
		/// just those devices.
		/// </summary>
		private readonly Dictionary<Device, ElementViewModel> deviceViewModelDict;
		private ElementViewModel elementViewModel;
		public ElementViewModel ElementViewModel
		{
			get { return elementViewModel; }
			set 
			{ 
				if(elementViewModel != value)
				{
					elementViewModel = value;
					OnPropertyChanged();
				}
			}
		}

		private Project project;
		public Project Project
		{
			get { return project; }
			set
			{
				if (project != value)
				{
					project = value;
					OnPropertyChanged();
					OnPropertyChanged("Devices");
				}
			}
		}

		public List<Device> Devices => Project?.Devices;

		private Device currentDevice;
		public Device CurrentDevice
		{
			get { return currentDevice; }
			set
			{
				if(currentDevice != value)
				{
					currentDevice = value;
					CurrentDeviceChanged();
					OnPropertyChanged();
				}
			}
		}

		private void CurrentDeviceChanged()
		{
			if (currentDevice != null)
			{
				// Both lists come from global configuration and are read again on every device
				// change.
				var deviceParameters = (Config.Get(Config.Key.PlvcDeviceParameters) as DeviceParameters)?.Get();
				var deviceDescriptions = (Config.Get(Config.Key.PlvcDeviceDescriptions) as DeviceDescriptions)?.Get();
				// These are the pin assignments listed for this device's base device; a lookup is
				// used only for its Contains test.
				var availableAssignments = deviceDescriptions.Where(i => i.Name == currentDevice.BaseDevice).Select(i => i.PinAssignment).ToLookup(i => i);
				// Builds nested dictionaries: outer key ParamGroup, inner key Channel as text,
				// value the matching parameters. For example, group A on channels 1 and 2 gives
				// {A: {"1": [...], "2": [...]}}.
				ElementViewModel.deviceParameters = deviceParameters
					.Where(i => availableAssignments.Contains(i.PinAssignment))
					.GroupBy(i => Tuple.Create(i.Channel.ToString(), i.ParamGroup))
					.GroupBy(i => i.Key.Item2)
					.ToDictionary(i => i.Key, i => i.ToDictionary(j => j.Key.Item1, j => j.ToList()));

				if (deviceViewModelDict.ContainsKey(currentDevice))
				{
					ElementViewModel = deviceViewModelDict[currentDevice];
				}
				else
				{
					ElementViewModel = new ElementViewModel(GetCustomElementFromDevice(currentDevice));
					deviceViewModelDict.Add(currentDevice, ElementViewModel);
				}
			}
			else
			{
				// With no device, an empty element is shown, and it is never cached.
				ElementViewModel = new ElementViewModel(new Models.Element());
			}
			// Runs on every selection, cached or new.
			ElementViewModel.Sort();
		}
		public ICommand CommandSaveProject
		{
			get => new RelayCommand(_ => ProcessCommandSaveProject(), _ => CanExecuteSaveProject());
		}
		private void ProcessCommandSaveProject()
		{
			// The device data is updated here, before the dialog, so it stays updated even if the
			// dialog is cancelled.
			foreach (var pair in deviceViewModelDict)
			{
				var data = ElementViewModel.ToDataForPlvc(pair.Value, null);
				// Old entries are removed before the new ones are appended; in the other order,
				// the fresh entries would match the removal filter and be deleted.
				RemoveAllCustomUIsFromDevice(pair.Key);
				pair.Key.Data.AddRange(data);
			}
			SaveFileDialog saveFileDialog = new SaveFileDialog() { DefaultExt = "xml", Filter = "Project File|*.xml", Title = "Save customized project" };
			if (saveFileDialog.ShowDialog() == true)
			{
				if (!saveFileDialog.FileName.EndsWith(".xml"))
					saveFileDialog.FileName += ".xml";
				// Layout is LANRITRO/Projects/project. Loading reads first child, then its first
				// child, to match.
				var xElement = new XElement("LANRITRO", new XElement("Projects", Project.ToXElement()));
				xElement.Save(saveFileDialog.FileName);
			}
		}
		private bool CanExecuteSaveProject()
		{
			// Save needs a selected device, not only an element.
			return CurrentDevice != null && ElementViewModel != null;
		}		
		public ICommand CommandLoadProject
		{
			get => new RelayCommand(_ => ProcessCommandLoadProject(), _ => true);
		}
		private void ProcessCommandLoadProject()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog() { DefaultExt = "xml", Filter = "Project File|*.xml", Title = "Load project for customization" };
			if (openFileDialog.ShowDialog() == true)
			{
				var xElement = XElement.Load(openFileDialog.FileName).FirstNode as XElement;
				Project = Project.Load(xElement.FirstNode as XElement);
				ResetViewModel();
			}
		}
		private void ResetViewModel()
		{
			ElementViewModel = null;
			// A project with exactly one device selects it at once; otherwise nothing is selected.
			// The setter rebuilds the element only if the device differs from the previous one.
			CurrentDevice = Devices.Count == 1 ? Devices[0] : null;
		}
		public ICommand CommandAddUserInterface
		{
			get => new RelayCommand(_ => AddType("UserInterface"), _ => ElementViewModel != null && currentDevice != null);
		}
		public void AddType(string type)
		{
			// Adds an entry named UserInterface, of the same kind, to the current element; with no
			// element, nothing happens.
			ElementViewModel?.Add("UserInterface", new List<string>() { "UserInterface" });
		}		
		public CustomDesignerViewModel()
		{
			// Gives bindings an empty, uncached element before any project is loaded.
			ElementViewModel = new ElementViewModel(new Models.Element());
			deviceViewModelDict = new Dictionary<Device, ElementViewModel>();
		}

		private Models.Element GetCustomElementFromDevice(Device value)
		{
			if(value == null)
			return new Models.Element();

			// Gathers every data entry whose Id matches a custom UI id, in the order of those ids,
			// and turns them into an element.
			return ElementViewModel.FromDataForPlvc(new Data(GetCustomUIIdsFromDevice(value).SelectMany(id => value.Data.Where(j => j.Id == id)).ToList()));
		}
		private void RemoveAllCustomUIsFromDevice(Device device)
		{
			// The ids are copied into a set first, so the lazy query is not read while RemoveAll
			// changes the same list.
			var customIds = new HashSet<string>(GetCustomUIIdsFromDevice(device));
			device.Data.RemoveAll(i => customIds.Contains(i.Id));
		}
		private IEnumerable<string> GetCustomUIIdsFromDevice(Device device)
		{
			// A custom UI is marked by an entry whose Type equals LANRITRO.Base.Key.Type; its Id
			// groups its related entries.
			return device.Data.Where(i => i.Type == LANRITRO.Base.Key.Type).Select(i => i.Id);
		}
	}
}
