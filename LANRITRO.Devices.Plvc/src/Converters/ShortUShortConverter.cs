using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class ShortUShortConverter : ConverterBase
    {
        #region IFieldConverter Members

        /// <summary>
        /// The raw word read as unsigned: -1 gives 65535.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null ? null : (object)unchecked((ushort)raw.Value);
        }

        /// <summary>
        /// 0 to 65535 back to the raw word; null outside that range.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            int? computed = ToInt(value);
            return computed == null || computed < ushort.MinValue || computed > ushort.MaxValue ? null : (object)unchecked((short)(ushort)computed.Value);
        }
        #endregion
    }
}
