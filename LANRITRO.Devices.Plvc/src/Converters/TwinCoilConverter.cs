using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class TwinCoilConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// True for a valve driven by two coils (raw value not 0).
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null ? null : (object)(raw.Value != 0);
        }

        /// <summary>
        /// True gives 1, false 0.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            bool? b = ToBool(value);
            return b == null ? null : (object)(short)(b.Value ? 1 : 0);
        }
        #endregion

    }
}
