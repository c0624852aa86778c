using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class HighByteConverter : ConverterBase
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
        /// Receives the original word in valueOriginal; yields null here.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

    }
}
