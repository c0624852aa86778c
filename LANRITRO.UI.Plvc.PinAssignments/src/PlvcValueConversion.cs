using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Converters;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Converts a raw value of a parameter as the device's datum of that parameter does.
    /// </summary>
    public static class PlvcValueConversion
    {
        public static object ComputedValueByParamName(string paramname, short value, DeviceData data)
        {
            DeviceDatum datum = data?.Get(paramname);
            return datum?.ValueConverter == null ? value : datum.ValueConverter.Convert(value, datum.ValueConverterParameter);
        }

        /// <summary>
        /// The whole numbers the datum's range gives as computed: the range itself for a part of
        /// the word (a PWM ratio), else each raw value from the minimum to the maximum converted;
        /// null without a range.
        /// </summary>
        public static List<int> ValidValuesComputed(DeviceDatum datum)
        {
            if (datum?.MinValue == null || datum.MaxValue == null)
                return null;
            var min = Convert.ToInt32(datum.MinValue);
            var max = Convert.ToInt32(datum.MaxValue);
            return Enumerable.Range(min, max - min + 1)
                .Select(raw => datum.ValueConverter == null || datum.ValueConverter is ConverterBase { RangeIsComputed: true } ? raw : Convert.ToInt32(Math.Round(Convert.ToDouble(datum.ValueConverter.Convert((short)raw, datum.ValueConverterParameter) ?? 0))))
                .Distinct().OrderBy(v => v).ToList();
        }
    }
}
