using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class MultiplyByConverter : ConverterBase
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// The raw value times the factor given as parameter, e.g. 123 with 0.1 gives 12.3.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            double? raw = ToDouble(GetRaw(value));
            if (raw == null)
                return null;
            return raw.Value * (ToDouble(parameter) ?? 1.0);
        }

        /// <summary>
        /// Divides by the factor and rounds to the nearest raw value; null when the result does not fit
        /// a short.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            double? computed = ToDouble(value, culture);
            if (computed == null)
                return null;
            return ToShort(Math.Round(computed.Value / (ToDouble(parameter) ?? 1.0)));
        }
        #endregion

    }
}
