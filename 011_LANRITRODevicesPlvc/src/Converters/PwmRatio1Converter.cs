using System;
using System.Globalization;
using LANRITRO.Base;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class PwmRatio1Converter : ConverterBase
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
        /// Receives the original device value alongside the edited one; yields null here.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

    }
}
