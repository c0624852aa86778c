using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class BitMaskConverterInverted : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// True when no bit of the mask given as parameter is set in the raw value.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            int? mask = ToInt(parameter);
            if (raw == null || mask == null)
                return null;
            return (raw.Value & mask.Value) == 0;
        }

        /// <summary>
        /// Clears (true) or sets (false) the mask bits in the original raw value.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            bool? b = ToBool(value);
            return SetBits(b == null ? null : !b, valueOriginal, parameter);
        }
        #endregion

    }
}
