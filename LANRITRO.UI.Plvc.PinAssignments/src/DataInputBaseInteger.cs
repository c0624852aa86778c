using LANRITRO.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Basisklasse für alle Eingabefelder, deren zugehöriges Datenobjekt vom Typ =System.Int32 ist. Im Eingabefeld wird = nur der Wert angezeigt.
    /// </summary>
    public /*ohne sealed*/ class DataInputBaseInteger : DataInputBase
	{
        /// <summary>
        /// Liste der Werte, die im Code berechnet werden, die vom Anwender eingegeben werden können
        /// und die im Gerät gültig sind.
        /// </summary>
        protected List<Int32> ListValueComputedEnteredByUserValidValues = null;
		/// <summary>
		/// Ermittelt von der übergebenen Liste <see cref="ListValueComputedEnteredByUserValidValues"/> den Wert,
		/// der ausgehend vom aktuellen Wert um <paramref name="increase"/> erhöht (=increase positiv) bzw erniedrigt
		/// (=increase negativ) wird.
		/// </summary>
		/// <param name="list">=ListValueComputedEnteredByUserValidValues</param>
		/// <param name="currentvalue">der aktuelle Wert</param>
		/// <param name="increase">die Erhöhung bzw Erniedrigung des aktuellen Werts (positiv bzw negativ)</param>
		/// <returns>null falls keiner gefunden wird</returns>
		protected Object GetValue(List<Int32> list, Object currentvalue, int increase)
		{
			if (currentvalue == null)
			{
				return null;
			}
			// The current value must be an exact element of the list. A value between two entries
			// counts as not found, and the method returns null.
			var index = list.IndexOf((Int32)currentvalue);
			if (index == -1)
			{
				return null;
			}
			// An increase of 0 returns the value itself, so TextBox_LostFocus uses this call as a
			// plain membership test.
			index += increase;
			// Stepping past either end gives null rather than wrapping. For example, with the list
			// 10, 20, 30 and the value 30, an increase of 1 gives null.
			return index >= 0 && index < list.Count ? list[index] : null;
		}
		/// <summary>
		/// The value entered is a whole number; the valid ones are the datum's range as computed
		/// (PlvcValueConversion.ValidValuesComputed).
		/// </summary>
		public override bool Init(object o)
		{
			Init(o, typeof(Int32));
			ListValueComputedEnteredByUserValidValues = PlvcValueConversion.ValidValuesComputed(DeviceDatum);
			return true;
		}

		/// <inheritdoc />
		protected override void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				// An empty text box or a missing value is left as it is. The finally block still
				// runs the base handling.
				if (ValueComputedEnteredByUser == null || (((String)TextBox.Text).Length == 0))
				{
					return;
				}
				var value = GetValue(ListValueComputedEnteredByUserValidValues, ValueComputedEnteredByUser, 0);
				if(value == null)
				{
					// A value not in the list is replaced by the nearest list entry. Anything below
					// the minimum becomes Min(), anything above the maximum becomes Max(), and a
					// value between two list entries becomes the closer of the two.
					value = ListValueComputedEnteredByUserValidValues.OrderBy(v => Math.Abs((long)v - (Int32)ValueComputedEnteredByUser)).First();
				}
				ValueComputedEnteredByUser = value;
			}
			finally
			{
				// The base handling runs even if the clamping throws, so focus processing in the
				// base class always completes.
				base.TextBox_LostFocus(sender, e);
			}
		}

		/// <summary>
		/// Berechnet den neuen für die Änderung mittels der mit den Pfeil-Schaltflächen einzugebenden Wert
		/// aus der übergebenen Liste (siehe ListValueComputedEnteredByUserValidValues)
		/// </summary>
		/// <param name="increase">die Änderung mit den Pfeilen</param>
		protected override void ChangeValue(int increase)
		{
			// The arrow buttons are expected to be used only when a value is present, because the
			// cast throws on null.
			var value = (Int32)ValueComputedEnteredByUser;
			if (GetValue(ListValueComputedEnteredByUserValidValues, ValueComputedEnteredByUser, increase) is Int32 validValue)
			{
				value = validValue;
			}
			else
			{
				var increasedvalue = value + (value * increase * ((100 - increase) / 100));
				if (increase > 0)
				{
					// When no neighbouring list entry exists, stepping up ends at the list
					// maximum.
					value = ((increasedvalue > value) && increasedvalue < ListValueComputedEnteredByUserValidValues.Max()) ? increasedvalue : ListValueComputedEnteredByUserValidValues.Max();
				}
				else
				{
					// When no neighbouring list entry exists, stepping down ends at the list
					// minimum.
					value = ((increasedvalue < value) && increasedvalue > ListValueComputedEnteredByUserValidValues.Min()) ? increasedvalue : ListValueComputedEnteredByUserValidValues.Min();
				}

			}
			ValueComputedEnteredByUser = value;
		}
	}
}
