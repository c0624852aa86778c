/*
 * Extension methods read a DeviceDatum's Value or ValueComputed and return null instead of letting
 * an exception from the read escape.
 */
using System;
 

namespace LANRITRO.Devices.Plvc
{
    public static class DeviceDatumExtensions
    {
        /// <summary>
        /// A null devicedatum also yields null, since the resulting NullReferenceException is
        /// caught.
        /// </summary>
        public static object TryGetValueComputed(this DeviceDatum devicedatum)
        {
            try
            {
                return devicedatum.ValueComputed;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static object TryGetValue(this DeviceDatum devicedatum)
        {
            try
            {
                return devicedatum.Value;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
