using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class BitMaskConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Yields null for any value and parameter.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            return null;
        }

        /// <summary>
        /// Takes the original device value as well as the edited one; yields null here.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

    }
}
