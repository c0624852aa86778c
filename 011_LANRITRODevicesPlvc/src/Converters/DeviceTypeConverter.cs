using LANRITRO.Base;
using LANRITRO.Devices.Interfaces.Plvc;
using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class DeviceTypeConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Yields null for any value and parameter.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            return null;
        }

        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// The name depends on the device type group as well as the numeric value.
        /// </summary>
        private string GetDeviceTypeName(int value, string deviceTypeGroupId)
        {
            return null;
        }
    }
}
