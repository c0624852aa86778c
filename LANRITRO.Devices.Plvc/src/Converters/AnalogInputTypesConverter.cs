using System;
using System.Globalization;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class AnalogInputTypesConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Maps a device input type to its name in the analog input type table; null for an
        /// unknown type.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null ? null : GetDeviceAnalogInputTypeName(raw.Value);
        }

        private string GetDeviceAnalogInputTypeName(int value)
        {
            return PlvcBase.DeviceAnalogInputTypes?.GetByValue(value)?.Name;
        }

        /// <summary>
        /// The nullable result leaves room for a name with no matching device value.
        /// </summary>
        private int? GetDeviceAnalogInputTypeValue(string name)
        {
            return PlvcBase.DeviceAnalogInputTypes?.GetByName(name)?.Value;
        }

        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            // The type is given by its name or by its number.
            int? raw = value == null ? null : GetDeviceAnalogInputTypeValue(value.ToString()) ?? (ToInt(value) is int number && PlvcBase.DeviceAnalogInputTypes?.GetByValue(number) != null ? number : (int?)null);
            return raw == null ? null : (object)(short)raw.Value;
        }
        #endregion

    }
}
