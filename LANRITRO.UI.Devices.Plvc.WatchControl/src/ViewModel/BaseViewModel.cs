/*
 * Holds the model of one watch control element, with its selection and visibility state, and
 * raises INotifyPropertyChanged so bindings update. Derived view models expose IsSelected and
 * IsVisible over the protected getters here. SetIsVisibleUnSelected reaches the derived classes
 * through the virtual ProcessIsVisibleUnSelectedChanged, which they override to hand the flag down
 * their tree.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using LANRITRO.UI.Devices.Plvc.WatchControl.Model;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel
{
	/// <summary>
	/// Base of the watch control view models (device, parameter group, pin assignment,
	/// parameter): the model shown, its selection and visibility, and change notification. An
	/// element is visible when it is selected, or when unselected elements are shown too.
	/// </summary>
	public class BaseViewModel
		: INotifyPropertyChanged
	{
		#region Properties

		public BaseModel Model
		{
			get { return model; }
			set
			{
				// Only Model and DisplayName are announced; DisplayName is read from the new
				// model, and is null when the model is null.
				model = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(DisplayName));
			}
		}

		public string Name
		{
			get { return Model?.Name; }
		}

		public string FriendlyName
		{
			get { return Model?.FriendlyName; }
			set
			{
				// With no model, or with the same name, nothing is written and nothing is raised.
				if (Model != null && Model.FriendlyName != value)
				{
					Model.FriendlyName = value;
					OnPropertyChanged();
					OnPropertyChanged(nameof(DisplayName));
				}
			}
		}

		public string DisplayName
		{
			get { return Model?.DisplayName; }
		}

		public double NormalizedParameterDisplayNameWidth
		{
			get { return normalizedParameterDisplayNameWidth; }
			set
			{
				// The width is compared exactly, so setting 120.0 twice raises PropertyChanged
				// once.
				if (normalizedParameterDisplayNameWidth != value)
				{
					normalizedParameterDisplayNameWidth = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The device's friendly name as last set through an element of its tree.
		/// </summary>
		public string DeviceFriendlyName
		{
			get { return deviceFriendlyName; }
		}

		protected bool IsSelectedViewModel
		{
			get { return isSelected; }
		}

		protected bool IsVisibleViewModel
		{
			// An element is visible when it is selected or when the flag to show unselected
			// elements is set; either one is enough.
			get { return isSelected || isVisibleUnSelected; }
		}

		protected bool IsVisibleUnSelectedViewModel
		{
			get { return isVisibleUnSelected; }
		}

		#endregion

		#region Public

		//*******************************************************************/
		public void SetIsVisibleUnSelected(bool isVisibleUnSelected)
		{
			// Calls the hook only when the flag changes, so passing the same value again does not
			// cascade down the tree.
			if (this.isVisibleUnSelected != isVisibleUnSelected)
			{
				this.isVisibleUnSelected = isVisibleUnSelected;
				ProcessIsVisibleUnSelectedChanged(isVisibleUnSelected);
			}
		}

		#endregion

		#region Protected

		//*******************************************************************/
		protected void SetIsSelected(bool isSelected)
		{
			if (this.isSelected != isSelected)
			{
				this.isSelected = isSelected;
				// These are string names because this class has no IsSelected or IsVisible; they
				// must match the derived properties that bindings read.
				OnPropertyChanged("IsSelected");
				OnPropertyChanged("IsVisible");
			}
		}

		//*******************************************************************/
		protected virtual void ProcessIsVisibleUnSelectedChanged(bool isVisibleUnSelected)
		{
			// Overrides call this base first, so each level raises its own IsVisible before
			// passing the flag to its children.
			OnPropertyChanged("IsVisible");
		}

		//*******************************************************************/
		protected void OnDeviceFriendlyNamePropertyChanged(string friendlyName)
		{
			deviceFriendlyName = friendlyName;
			OnPropertyChanged(nameof(DeviceFriendlyName));
		}

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called from a setter without an argument, this takes that property's name through
		/// CallerMemberName.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Fields

		private BaseModel model;
		private bool isSelected;
		private bool isVisibleUnSelected;
		private double normalizedParameterDisplayNameWidth;
		private string deviceFriendlyName;

		#endregion
	}
}
