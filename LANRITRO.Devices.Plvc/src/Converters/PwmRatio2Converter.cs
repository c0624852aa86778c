using System;
using System.Globalization;
using LANRITRO.Base;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class PwmRatio2Converter : ConverterBase
    {
        public override bool RangeIsComputed => true;

        #region IMultiValueConverter Members

        /// <summary>
        /// The PWM ratio in percent held in the high byte of the raw word.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null ? null : (object)((raw.Value >> 8) & 0xFF);
        }


        /// <summary>
        /// A ratio 0 to 100 into the high byte of the original word; null outside that range.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            int? ratio = ToInt(value);
            return ratio == null || ratio < 0 || ratio > 100 ? null : SetByte(ratio.Value, valueOriginal, 8);
        }
        #endregion

    }
}
