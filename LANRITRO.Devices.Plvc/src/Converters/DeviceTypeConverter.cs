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
        /// The name of the device or extension type with this value in the group given as
        /// parameter (e.g. "BaseDevice", "Ext1"); null for an unknown value.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null || parameter == null ? null : GetDeviceTypeName(raw.Value, parameter.ToString());
        }

        /// <summary>
        /// The value of the type with this name in the group; null for an unknown name.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            if (value == null || parameter == null || PlvcBase.DeviceTypes == null)
                return null;
            Parameters.DeviceType deviceType = PlvcBase.DeviceTypes.GetByGroupAndName(parameter.ToString(), value.ToString());
            return deviceType == null ? null : (object)(short)deviceType.Value;
        }
        #endregion

        /// <summary>
        /// The name depends on the device type group as well as the numeric value.
        /// </summary>
        private string GetDeviceTypeName(int value, string deviceTypeGroupId)
        {
            return PlvcBase.DeviceTypes?.GetByGroupAndValue(deviceTypeGroupId, value)?.Name;
        }
    }
}
