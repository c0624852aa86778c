using System;
using System.Globalization;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class CanBusErrorConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// The texts of the CAN bus errors flagged in the raw value; there is no ConvertBack
        /// override, so the base one applies.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null ? null : GetDeviceCanBusError(unchecked((ushort)raw.Value));
        }
        #endregion

        /// <summary>
        /// Takes the raw error code as a ushort.
        /// </summary>
        private string GetDeviceCanBusError(ushort value)
        {
            return PlvcBase.DeviceCanBusErrors?.GetByFlags(value);
        }
    }
}
