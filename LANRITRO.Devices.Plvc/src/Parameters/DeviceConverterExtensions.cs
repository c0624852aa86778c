using System;
using System.Linq;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Helpers that search converter collections without letting exceptions escape.
    /// </summary>
    public static class DeviceConverterExtensions
    {
        /// <summary>
        /// Tries to Linq FirstOrDefault.
        /// </summary>
        /// <param name="value">The enumetable to search.</param>
        /// <param name="predicate">A function to test an element for a condition.</param>
        /// <returns>The first element that passed the test of type <see cref="DeviceConverter"/> or default value of <see cref="DeviceConverter"/> type.</returns>
        public static DeviceConverter TryFirstOrDefault(this DeviceConverters value, Func<DeviceConverter, bool> predicate)
        {
            DeviceConverter instance = null;

            try
            {
                // Any exception, including a null value or predicate, is swallowed; the result
                // then stays null, just as for no match.
                instance = value.FirstOrDefault(predicate);
            }
            catch (Exception ex) { }

            return instance;
        }
    }
}
