using System;
using System.Runtime.CompilerServices;

using LANRITRO.Base;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel;

namespace LANRITRO.UI.Devices.Plvc.WatchControl.Model
{
   //*********************************************************************/
	/// <summary>
	/// PLVC  Modell des Parameter.
	/// </summary>
	public class Parameter
		: BaseModel

	{
		//******************************************************************/

		#region Properties

		public DateTime? DateTimeUpdated
		{
			// Null when no update time was supplied.
			get { return dateTimeUpdated; }
			set { dateTimeUpdated = value; }
		}

		public string Unit
		{
			get { return unit; }
			set { unit = value; }
		}

		/// <summary>
		/// Raw value as read; untyped, so consumers must cast it.
		/// </summary>
		public object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Value after conversion for display; set together with Value by the view model.
		/// </summary>
		public object ValueComputed
		{
			get { return valueComputed; }
			set { valueComputed = value; }
		}

		/// <summary>
		/// Timeout in milliseconds; null means none is configured.
		/// </summary>
		public int? TimeOutInMs
		{
			get { return timeOutInMs; }
			set { timeOutInMs = value; }
		}

		/// <summary>
		/// The series of the scope that shows the parameter.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// The kind of value, which tells whether the scope can draw it.
		/// </summary>
		public DataType DataType { get; set; }

		/// <summary>
		/// The periodic read speed (in 10 ms) when the parameter is read on its own; null: the
		/// device's default.
		/// </summary>
		public int? UIStandaloneSpeed { get; set; }

 		#endregion

		#region Public

		/// <summary>
		/// A value not updated within its timeout is dropped, so the display shows no stale value.
		/// </summary>
		public override void Check()
		{
			if (TimeOutInMs != null && DateTimeUpdated != null && (DateTime.Now - DateTimeUpdated.Value).TotalMilliseconds > TimeOutInMs)
			{
				Value = null;
				ValueComputed = null;
			}
		}

		#endregion

		#region Fields

		DateTime? dateTimeUpdated;

		string unit;

		object value;

		object valueComputed;

		int? timeOutInMs;

		#endregion
	}
}
