/*
 * Picks a display name for any object from a culture code: the German one for "de-DE" when the
 * object offers it, otherwise the English one, and null when the object offers neither.
 */
using System.Globalization;
using LANRITRO.Devices.Interfaces.Plvc;

namespace LANRITRO.Devices.Plvc.Parameters
{
    public static class ParametersExtensions
    {
        /// <summary>
        /// CultureInfo.Name gives the canonical form "de-DE", and == compares ordinally, so the
        /// caller's localCode must match that casing exactly.
        /// </summary>
        private static readonly string nameDeDe = new CultureInfo("de-de").Name;
        private static readonly string nameEnUs = new CultureInfo("en-us").Name;

        /// <summary>
        /// The German display name for "de-DE", else the English one; null when the value has
        /// none, so callers need their own fallback text.
        /// </summary>
        public static string TryGetDisplayName(this object value, string localCode)
        {
            // A German code on an object without the German interface falls through to English,
            // but a null German name is returned as is, with no English fallback.
            if (localCode == nameDeDe && value is IHasDisplayNameDeDe de)
                return de.TryGetDisplayNameDeDe();
            return (value as IHasDisplayNameEnUs)?.TryGetDisplayNameEnUs();
        }

        private static string TryGetDisplayNameDeDe(this IHasDisplayNameDeDe value)
        {
            return value.DisplayNameDeDe;
        }

        private static string TryGetDisplayNameEnUs(this IHasDisplayNameEnUs value)
        {
            return value.DisplayNameEnUs;
        }

        public static string TryGetTooltip(this object value, string localCode)
        {
            return null;
        }

        private static string TryGetTooltipDeDe(this IHasTooltipDeDe value)
        {
            return null;
        }

        private static string TryGetTooltipEnUs(this IHasTooltipEnUs value)
        {
            return null;
        }
    }
}
