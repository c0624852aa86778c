using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using LANRITRO.UI.Devices.Plvc.WatchControl.Model;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel
{
	/// <summary>
	/// The root of the watch control: the device with its parameter groups, pin assignments and
	/// parameters. Values, friendly names and the selection are set by parameter name and reach
	/// every pin assignment that holds the parameter.
	/// </summary>
	public class DeviceViewModel
		: BaseViewModel, IDisposable
	{
		#region Properties

		/// <summary>
		/// Setting another device builds the tree anew; the same device keeps it.
		/// </summary>
		public Device Device
		{
			get { return Model as Device; }
			set
			{
				if (Model == value)
					return;
				Model = value;
				ParamGroupViewModels = new ObservableCollection<ParamGroupViewModel>((value?.ParamGroups ?? new List<ParamGroup>()).Select(CreateParamGroupViewModel));
				OnPropertyChanged(nameof(ParamGroupViewModels));
			}
		}

		public ObservableCollection<ParamGroupViewModel> ParamGroupViewModels { get; private set; } = new ObservableCollection<ParamGroupViewModel>();

		/// <summary>
		/// Translates the names of the parameter groups for display; the groups shown take it at
		/// once, later ones when they are built.
		/// </summary>
		public Func<string, string> Localizer
		{
			get { return localizer; }
			set
			{
				localizer = value;
				foreach (var item in ParamGroupViewModels)
					Localize(item);
			}
		}

		public CultureInfo CultureInfo { get; set; }

		/// <summary>
		/// A parameter was checked or unchecked (name, is selected).
		/// </summary>
		public Action<string, bool> OnIsSelectedChanged { get; set; }

		/// <summary>
		/// A group or pin assignment was expanded or collapsed (kind, name, is expanded).
		/// </summary>
		public Action<string, string, bool> OnIsExpandedChanged { get; set; }

		#endregion

		#region Public

		//*******************************************************************/
		public bool SetParameterValueComputed(string name, object value, object valueComputed, DateTime? datetimeUpdated)
		{
			var result = false;
			foreach (var item in GetPinAssignmentViewModels())
				result |= item.SetParameterValueComputed(name, value, valueComputed, datetimeUpdated);
			return result;
		}

		//*******************************************************************/
		public bool SetParameterFriendlyName(string name, string friendlyname)
		{
			var result = false;
			foreach (var item in GetPinAssignmentViewModels())
				result |= item.SetParameterFriendlyName(name, friendlyname);
			return result;
		}

		//*******************************************************************/
		public bool SetParameterIsSelected(string name, bool isselected)
		{
			var result = false;
			foreach (var item in GetPinAssignmentViewModels())
				result |= item.SetParameterIsSelected(name, isselected);
			return result;
		}

		//*******************************************************************/
		public IList<string> GetParamNamesSelected()
		{
			return GetPinAssignmentViewModels().SelectMany(p => p.GetParamNamesSelected()).Distinct().ToList();
		}

		//*******************************************************************/
		public void SetParameterDisplayNameWidth(double width)
		{
			NormalizedParameterDisplayNameWidth = width;
			foreach (var item in GetPinAssignmentViewModels())
				item.SetParameterDisplayNameWidth(width);
		}

		//*******************************************************************/
		public void Check(int numberOfElementsInQueue)
		{
			foreach (var item in GetPinAssignmentViewModels())
				item.Check(numberOfElementsInQueue);
		}

		//*******************************************************************/
		public void Dispose()
		{
			OnIsSelectedChanged = null;
			OnIsExpandedChanged = null;
			Device = null;
		}

		#endregion

		#region Protected

		//*******************************************************************/
		protected override void ProcessIsVisibleUnSelectedChanged(bool isVisibleUnSelected)
		{
			base.ProcessIsVisibleUnSelectedChanged(isVisibleUnSelected);

			foreach (var item in ParamGroupViewModels)
				item.SetIsVisibleUnSelected(isVisibleUnSelected);
		}

		#endregion

		#region Private

		//*******************************************************************/
		private IEnumerable<PinAssignmentViewModel> GetPinAssignmentViewModels()
		{
			return ParamGroupViewModels.SelectMany(p => p.PinAssignmentViewModels).ToList();
		}

		//*******************************************************************/
		private ParamGroupViewModel CreateParamGroupViewModel(ParamGroup paramGroup)
		{
			var viewModel = new ParamGroupViewModel(paramGroup)
			{
				OnIsExpandedChanged = (kind, name, isExpanded) => OnIsExpandedChanged?.Invoke(kind, name, isExpanded),
			};
			// A tree built anew shows unselected parameters as the device does.
			viewModel.SetIsVisibleUnSelected(IsVisibleUnSelectedViewModel);
			foreach (var item in viewModel.PinAssignmentViewModels)
			{
				item.OnIsSelectedChanged = (name, isSelected) => OnIsSelectedChanged?.Invoke(name, isSelected);
				item.OnIsExpandedChanged = (kind, name, isExpanded) => OnIsExpandedChanged?.Invoke(kind, name, isExpanded);
			}
			Localize(viewModel);
			return viewModel;
		}

		//*******************************************************************/
		private void Localize(ParamGroupViewModel viewModel)
		{
			if (localizer != null)
				viewModel.FriendlyName = localizer(viewModel.Name);
		}

		#endregion

		#region Fields

		private Func<string, string> localizer;

		#endregion
	}
}
