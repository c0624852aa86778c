/*
 * A list of options in which adding an option replaces any existing one with the same code.
 */
using System.Collections.Generic;


namespace Briderix.Emulation
{
	public class OptionCollection : System.Collections.Generic.List<Option>
	{
		public OptionCollection()
		{
		}

		/// <summary>
		/// Hides rather than overrides List.Add, so calls made through a List&lt;Option&gt;
		/// reference skip the replacement.
		/// </summary>
		public new void Add(Option value)
		{
			base.Remove (this.Find (value.Code));
			base.Add (value);
		}

		public void AddRange(Option[] items)
		{
			foreach(Option o in items)
				this.Add(o);
		}

		public Option Find(OptionCode code)
		{
			foreach(Option o in this)
			{
				if (o.Code == code)
					return o;
			}

			return null;
		}

		#region Option Helpers

		// helpers
		public bool TransmitBinary
		{
			get
			{
				Option o = this.Find (OptionCode.TransmitBinary);
				return (o != null && o.State == OptionState.On);
			}
		}

		#endregion
	}
}
