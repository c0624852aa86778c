using LANRITRO.Devices.Interfaces.Plvc;
using log4net;

namespace LANRITRO.Devices.Plvc.Parameters
{
    public static class DeviceConvertersExtensions
    {
        static readonly ILog log = LogManager.GetLogger(typeof(DeviceConvertersExtensions));

        /// <summary>
        /// NoInlining keeps this method as its own call frame, so it shows up in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IValueConverter TryGetValueConverter(this DeviceConverters deviceConverters,
            string converterName)
        {
            return null;
        }
    }
}
