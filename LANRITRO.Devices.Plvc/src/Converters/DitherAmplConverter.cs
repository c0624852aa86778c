using System;
using System.Globalization;
using LANRITRO.Base;
using LANRITRO.Base.Interfaces;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class DitherAmplConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// The dither amplitude in percent from the raw value in tenths of a percent (parameter: the
        /// factor, 0.1 by default).
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            double? raw = ToDouble(GetRaw(value));
            return raw == null ? null : (object)(raw.Value * (ToDouble(parameter) ?? 0.1));
        }


        /// <summary>
        /// Percent back to the raw value, rounded; null when it does not fit a short.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            double? computed = ToDouble(value, culture);
            return computed == null ? null : ToShort(Math.Round(computed.Value / (ToDouble(parameter) ?? 0.1)));
        }
        #endregion

    }
}
