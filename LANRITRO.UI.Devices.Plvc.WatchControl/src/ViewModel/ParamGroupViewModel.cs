/*
 * Wraps one parameter group and, in its constructor only, builds the pin assignment view models
 * and the parameter view models under each of them. The tree stays fixed after that. Expanding the
 * group is reported through OnIsExpandedChanged, and the flag for showing unselected elements is
 * passed down to the pin assignments.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using LANRITRO.UI.Devices.Plvc.WatchControl.Model;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel
{
	/// <summary>
	/// One parameter group of the watch control with its pin assignments.
	/// </summary>
	public class ParamGroupViewModel
		: BaseViewModel
	{
		#region Properties

		public ObservableCollection<PinAssignmentViewModel> PinAssignmentViewModels { get; }

		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				if (isExpanded != value)
				{
					isExpanded = value;
					OnPropertyChanged();
					// Reported only on an actual change, with the kind "ParamGroup" and the
					// group's Name.
					OnIsExpandedChanged?.Invoke(nameof(ParamGroup), Name, value);
				}
			}
		}

		public Action<string, string, bool> OnIsExpandedChanged { get; set; }

		#endregion

		#region Public

		//*******************************************************************/
		public ParamGroupViewModel(ParamGroup paramGroup)
		{
			Model = paramGroup;
			// paramGroup must not be null, because its PinAssignments are read here; a null
			// PinAssignments or Parameters list yields an empty collection.
			PinAssignmentViewModels = new ObservableCollection<PinAssignmentViewModel>((paramGroup.PinAssignments ?? new System.Collections.Generic.List<PinAssignment>())
				.Select(p => new PinAssignmentViewModel
				{
					Model = p,
					ParameterViewModels = new ObservableCollection<ParameterViewModel>((p.Parameters ?? new System.Collections.Generic.List<Parameter>()).Select(q => new ParameterViewModel(q))),
				}));
		}

		#endregion

		#region Protected

		//*******************************************************************/
		protected override void ProcessIsVisibleUnSelectedChanged(bool isVisibleUnSelected)
		{
			// The base raises IsVisible for the group first; then each pin assignment takes the
			// same flag.
			base.ProcessIsVisibleUnSelectedChanged(isVisibleUnSelected);

			foreach (var item in PinAssignmentViewModels)
			{
				item.SetIsVisibleUnSelected(isVisibleUnSelected);
			}
		}

		#endregion

		#region Fields

		private bool isExpanded;

		#endregion
	}
}
