using System;
using System.Globalization;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class AnalogInputTypesConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Maps a device input type to its display name; yields null for every input.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            return null;
        }

        private string GetDeviceAnalogInputTypeName(int value)
        {
            return null;
        }

        /// <summary>
        /// The nullable result leaves room for a name with no matching device value.
        /// </summary>
        private int? GetDeviceAnalogInputTypeValue(string name)
        {
            return null;
        }

        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

    }
}
