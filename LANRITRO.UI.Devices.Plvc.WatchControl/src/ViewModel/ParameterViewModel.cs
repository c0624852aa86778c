/*
 * Shows one parameter row. Value, ValueComputed, DateTimeUpdated and Unit are read straight from
 * the Parameter model, so a new value appears only through SetValueComputed. That method writes
 * the model and raises the notifications. Selection and visibility come from BaseViewModel, which
 * raises IsSelected and IsVisible under these properties' names.
 */
using System;

using LANRITRO.UI.Devices.Plvc.WatchControl.Model;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel
{
	/// <summary>
	/// One parameter row of the watch control: its value as read and as converted for display.
	/// </summary>
	public class ParameterViewModel
		: BaseViewModel
	{
		#region Properties

		public Parameter Parameter
		{
			get { return Model as Parameter; }
		}

		public bool IsSelected
		{
			get { return IsSelectedViewModel; }
			// Goes through SetIsSelected, which raises IsSelected and IsVisible only when the
			// value changes.
			set { SetIsSelected(value); }
		}

		public bool IsVisible
		{
			get { return IsVisibleViewModel; }
		}

		public object Value
		{
			get { return Parameter?.Value; }
		}

		public object ValueComputed
		{
			get { return Parameter?.ValueComputed; }
		}

		public DateTime? DateTimeUpdated
		{
			get { return Parameter?.DateTimeUpdated; }
		}

		public string Unit
		{
			get { return Parameter?.Unit; }
		}

		public double ParameterDisplayNameWidth
		{
			get { return parameterDisplayNameWidth; }
		}

		#endregion

		#region Public

		//*******************************************************************/
		public ParameterViewModel(Parameter parameter)
		{
			Model = parameter;
		}

		//*******************************************************************/
		public void SetValueComputed(object value, object valueComputed, DateTime? datetimeUpdated)
		{
			// With no Parameter model (null or another kind), nothing is stored and nothing is
			// raised.
			if (Parameter == null)
				return;

			Parameter.Value = value;
			Parameter.ValueComputed = valueComputed;
			Parameter.DateTimeUpdated = datetimeUpdated;

			// All three are raised on every call, with no comparison to the old values.
			OnPropertyChanged(nameof(Value));
			OnPropertyChanged(nameof(ValueComputed));
			OnPropertyChanged(nameof(DateTimeUpdated));
		}

		//*******************************************************************/
		public void SetParameterDisplayNameWidth(double width)
		{
			// Notified only when the width differs, so a repeated width raises nothing.
			if (parameterDisplayNameWidth != width)
			{
				parameterDisplayNameWidth = width;
				OnPropertyChanged(nameof(ParameterDisplayNameWidth));
			}
		}

		#endregion

		#region Fields

		private double parameterDisplayNameWidth;

		#endregion
	}
}
