using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class MultiplyByConverterUnsigned : ConverterBase
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// The raw word read as unsigned (-1 is 65535) times the factor given as parameter.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            if (raw == null)
                return null;
            return (ushort)raw.Value * (ToDouble(parameter) ?? 1.0);
        }

        /// <summary>
        /// Divides by the factor and rounds; null outside 0 to 65535.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            double? computed = ToDouble(value, culture);
            if (computed == null)
                return null;
            double raw = Math.Round(computed.Value / (ToDouble(parameter) ?? 1.0));
            return raw < ushort.MinValue || raw > ushort.MaxValue ? null : (object)unchecked((short)(ushort)raw);
        }
        #endregion

    }
}
