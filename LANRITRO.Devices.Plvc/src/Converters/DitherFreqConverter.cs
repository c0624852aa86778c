using System;
using System.Globalization;
using LANRITRO.Base;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class DitherFreqConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// The dither frequency in Hz from the raw period in ms (parameter: the time base, 1000 by
        /// default); a period of 0 (dither off) gives 0.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            double? raw = ToDouble(GetRaw(value));
            if (raw == null)
                return null;
            return raw.Value == 0 ? 0.0 : Math.Round((ToDouble(parameter) ?? 1000.0) / raw.Value, 2);
        }


        /// <summary>
        /// The period for a frequency, rounded; 0 Hz gives 0.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            double? frequency = ToDouble(value, culture);
            if (frequency == null)
                return null;
            return frequency.Value == 0 ? (short)0 : ToShort(Math.Round((ToDouble(parameter) ?? 1000.0) / frequency.Value));
        }
        #endregion

    }
}
