using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class LowByteConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// The low byte of the raw word, e.g. 0x1234 gives 0x34.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null ? null : (object)(raw.Value & 0xFF);
        }

        /// <summary>
        /// Puts the byte (0 to 255) into the low byte of the original word; null outside that range.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return SetByte(value, valueOriginal, 0);
        }
        #endregion

    }
}
