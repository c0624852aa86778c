using System;
using System.Globalization;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class CanBusErrorConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Yields null for every value; there is no ConvertBack override, so the base one applies.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Takes the raw error code as a ushort.
        /// </summary>
        private string GetDeviceCanBusError(ushort value)
        {
            return null;
        }
    }
}
