using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Wrappers that swallow every exception and return null instead, so null means either no match
    /// or a failure, and callers cannot tell which.
    /// </summary>
    public static class DeviceCommandsExtensions
    {
        /// <summary>
        /// Tries to Linq.Where.
        /// </summary>
        /// <param name="value">The value of type <see cref="DeviceCommands"/>.</param>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <returns>A collection of elementsof type <see cref="List{DeviceCommand}"/> that pass the test.</returns>
        public static List<DeviceCommand> TryWhere(this DeviceCommands value, Func<DeviceCommand, bool> predicate)
        {
            // Stays null if Where or ToList throws, including when value or predicate is null.
            List<DeviceCommand> instance = null;

            try
            {
                // ToList materializes the sequence inside the try, so exceptions thrown by the
                // predicate during enumeration are caught too.
                instance = value.Where(predicate).ToList();
            }
            catch (Exception) { }

            return instance;
        }

        /// <summary>
        /// Tries to Linq FirstOrDefault.
        /// </summary>
        /// <param name="value">The value of type <see cref="DeviceCommands"/>.</param>
        /// <param name="predicate">A function to test an element for a condition.</param>
        /// <returns>The first element that passed the test of type <see cref="DeviceCommand"/> or default value of <see cref="DeviceCommand"/> type.</returns>
        public static DeviceCommand TryFirstOrDefault(this DeviceCommands value, Func<DeviceCommand, bool> predicate)
        {
            DeviceCommand instance = null;

            try
            {
                // Calls the collection's own FirstOrDefault, so null is returned both for no match
                // and on any exception.
                instance = value.FirstOrDefault(predicate);
            }
            catch (Exception) { }

            return instance;
        }

        /// <summary>
        /// Tries to Linq.First.
        /// </summary>
        /// <param name="value">The value of type <see cref="DeviceCommands"/>.</param>
        /// <param name="predicate">A function to test an element for a condition.</param>
        /// <returns>The first element that passed the test of type <see cref="DeviceCommand"/> or default value of <see cref="DeviceCommand"/> type.</returns>
        public static DeviceCommand TryGetUnique(this DeviceCommands value, Func<DeviceCommand, bool> predicate)
        {
            DeviceCommand instance = null;

            try
            {
                // First throws when nothing matches; the catch turns that into null, so this
                // behaves like FirstOrDefault and does not check uniqueness.
                instance = value.First(predicate);
            }
            catch (Exception) { }

            return instance;
        }
    }
}
