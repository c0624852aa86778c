using System;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// contains Extensions for double
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// Rounds a Double to the nearest Value, the Rounding direction can be set
        /// </summary>
        /// <param name="Input">the Double that should be rounded</param>
        /// <param name="Nearest">the Nearest value</param>
        /// <param name="RoundMode">target rounding mode</param>
        /// <returns>the rounded Double</returns>
        public static double RoundToNearest(this double Input, double Nearest, MidpointRounding RoundMode = MidpointRounding.AwayFromZero)
        {
            // Scales to units of Nearest, rounds, then scales back; e.g. 7.3 to 0.5 gives 14.6,
            // then 15, then 7.5. A Nearest of 0 returns NaN.
            return Math.Round(Input / Nearest, RoundMode) * Nearest;

        }
    }
}
