/*
 * Wraps one pin assignment for the view and carries work between the view and its parameter view
 * models. Callers address parameters by name: the setters for friendly name, selection and
 * computed value scan the whole collection, change every item with that name, and report whether
 * any matched. Selection changes made in the view on a parameter flow back out through
 * OnIsSelectedChanged, and expansion changes through OnIsExpandedChanged. Each callback is invoked
 * only when it is set. ParameterViewModels must be assigned before the name-based methods run,
 * since they iterate it with no null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using LANRITRO.UI.Devices.Plvc.WatchControl.Model;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel
{
	public partial class PinAssignmentViewModel
		: BaseViewModel

	{
		//*******************************************************************/
		//*******************************************************************/

		 #region Properties

		 public ObservableCollection<ParameterViewModel> ParameterViewModels
		 {
		 	 get { return paramNameViewModels; }
		 	 set
		 	 {
				 paramNameViewModels = value;
				 // A parameter checked or unchecked in the view is told on by name.
				 foreach (var item in value ?? new ObservableCollection<ParameterViewModel>())
				 {
					 // Each item gets a handler that ignores every property but IsSelected and
					 // forwards the item's name and new state through ChangeIsSelected to
					 // OnIsSelectedChanged. A null collection subscribes nothing but still raises
					 // the change notice.
					 item.PropertyChanged += (sender, e) => { if (e.PropertyName == "IsSelected") ChangeIsSelected(item.Name, item.IsSelected); };
				 }
				 OnPropertyChanged();
		 	 }
		 }



		public bool IsSelected
		{
			get { return IsSelectedViewModel; }
			set
			{
				SetIsSelected(value);
			}
		}

		public bool IsVisible
		{
			get { return IsVisibleViewModel; }
		}



		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				// Setting the value it already has does nothing, so neither the change notice nor
				// the callback fires twice.
				if (isExpanded != value)
				{
					isExpanded = value;

					OnPropertyChanged(nameof(IsExpanded));
					// The callback gets the kind name "PinAssignment", this assignment's Name and
					// the new expanded state.
					OnIsExpandedChanged?.Invoke(nameof(PinAssignment), Name, value);
				}
			}
		}



		public Action<string, bool> OnIsSelectedChanged
		{
			get { return onIsSelectedChanged; }
			set { onIsSelectedChanged = value; }
		}

		public Action<string, String, bool> OnIsExpandedChanged
		{
			get { return onIsExpandedChanged; }
			set { onIsExpandedChanged = value; }
		}

		public Action<double> OnParameterDisplayNameWidthChanged
		{
			get { return onParameterDisplayNameWidthChanged; }
			set { onParameterDisplayNameWidthChanged = value; }
		}



		public Func<bool> CanSelect
		{
			get { return canSelect; }
			set { canSelect = value; }
		}


		 #endregion


		//*******************************************************************/
		public bool SetParameterFriendlyName(string name, string friendlyname)
		{
			var result = false;

			// The input is trimmed and split at '?', empty parts are dropped, and only the first
			// part is used. Example: " Speed?rpm " gives "Speed". Both "?" and an all-whitespace
			// input give no parts, so matching items get a null friendly name.
			var querys = (friendlyname?.Trim())?.Split(new[]{'?'}, StringSplitOptions.RemoveEmptyEntries);

			foreach (var item in ParameterViewModels)
			{
				if (item.Name == name)
				{
					item.FriendlyName = querys != null ? (querys.Length > 0 ? querys[0] : null) : null;
					result = true;
				}
			}

			// The raw input, not the trimmed first part, is passed on, and this happens even when
			// no parameter matched.
			OnDeviceFriendlyNamePropertyChanged(friendlyname);

			return result;
		}

		//*******************************************************************/
		public bool SetParameterIsSelected(string name, bool isselected)
		{
			// Duplicate names are all set, not only the first. The result is true if at least one
			// item matched.
			var result = false;

			foreach (var item in ParameterViewModels)
			{
				if (item.Name == name)
				{
					item.IsSelected = isselected;
					result = true;
				}
			}

			return result;
		}

		//*******************************************************************/
		public void SetParameterDisplayNameWidth(double width)
		{
			// The width is kept here as well as pushed to every parameter view model.
			NormalizedParameterDisplayNameWidth = width;

			foreach (var item in ParameterViewModels)
			{
				item.SetParameterDisplayNameWidth(width);
			}
		}

		//*******************************************************************/
		protected override void ProcessIsVisibleUnSelectedChanged(bool isVisibleUnSelected)
		{
			// Base handling runs first, then each parameter gets the same flag.
			base.ProcessIsVisibleUnSelectedChanged(isVisibleUnSelected);

			foreach (var item in ParameterViewModels)
			{
				item.SetIsVisibleUnSelected(isVisibleUnSelected);
			}
		}

		//*******************************************************************/
		public bool SetParameterValueComputed(string name, object value, object valueComputed)
		{
			// No update time is passed on.
			return SetParameterValueComputed(name, value, valueComputed, null);
		}

		//*******************************************************************/
		public bool SetParameterValueComputed(string name, object value, object valueComputed, DateTime? datetimeUpdated)
		{
			var result = false;

			foreach (var item in ParameterViewModels)
			{
				if (item.Name == name)
				{
					item.SetValueComputed(value, valueComputed, datetimeUpdated);
					result = true;
				}
			}

			return result;
		}

		//*******************************************************************/
		public IList<string> GetParamNamesSelected()
		{
			// Names come in collection order, and a name shared by several selected items appears
			// once for each. The list is empty when nothing is selected.
			var list = new List<string>();

			foreach (var item in ParameterViewModels)
			{
				if (item.IsSelected)
				{
					list.Add(item.Name);
				}
			}

			return list;
		}

		 #region Public

		//*******************************************************************/
		public void Check(int numberOfElementsInQueue)
		{
			// Delegates to the model's own check and does nothing when Model is null.
			Model?.Check();
		}

		 #endregion

		 #region Private

		//*******************************************************************/
		private void ChangeIsSelected(string name, bool isselected)
		{
			OnIsSelectedChanged?.Invoke(name, isselected);
		}

		//*******************************************************************/
		private void ChangeParameterDisplayNameWidth(double width)
		{
			OnParameterDisplayNameWidthChanged?.Invoke(width);
		}

		//*******************************************************************/
		private bool GetCanSelect()
		 {
			 // True only when the collection exists and holds at least one parameter view model. A
			 // null collection counts as zero.
			 return (ParameterViewModels?.Count ?? 0) > 0;
		 }

		 #endregion

		 #region Fields

		 private ObservableCollection<ParameterViewModel> paramNameViewModels;
		 private bool isExpanded;

		 private Action<string, bool> onIsSelectedChanged;
		 private Action<string, String, bool> onIsExpandedChanged;
		 private Action<double> onParameterDisplayNameWidthChanged;
		 private Func<bool> canSelect;
		 #endregion
	}
}
