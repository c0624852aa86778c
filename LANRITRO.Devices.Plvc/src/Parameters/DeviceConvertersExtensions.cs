using System;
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
            // The converter is created from the type named in its catalogue entry; an unknown name
            // or a type that cannot be loaded gives null.
            try
            {
                DeviceConverter deviceConverter = deviceConverters?.GetByName(converterName);
                if (deviceConverter == null)
                    return null;
                Type type = Type.GetType(deviceConverter.TypeName + ", " + deviceConverter.AssemblyName, true);
                return (IValueConverter)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                log.Warn($"Converter '{converterName}' not created", ex);
                return null;
            }
        }
    }
}
