using LANRITRO.Devices.Plvc;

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
    }
}
