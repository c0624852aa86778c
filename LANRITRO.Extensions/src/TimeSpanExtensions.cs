namespace LANRITRO.Extensions
{
    using System;

    /// <summary>
    /// Erweiterungsmethoden für die der Klasse <see cref="TimeSpan"/>
    /// </summary>
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// rundet einen TimeSpan auf das nächste Vielfache der angegebenen Einheit
        /// </summary>
        /// <param name="value"></param>
        /// <param name="RoundTo"></param>
        /// <example>
        /// TimeSpan t1 = new TimeSpan(2, 42, 42);
        /// t1.RoundToNearest(TimeSpan.FromMinutes(15)) => new TimeSpan(2, 45, 0)
        /// </example>
        public static TimeSpan RoundToNearest(this TimeSpan value, TimeSpan RoundTo)
        {
            // The ticks are rounded as a double and cast back to long. Above 2^53 ticks a double
            // cannot represent every tick value. Example from the summary: 2:42:42 is 9762 s, and
            // 9762 / 900 = 10.85, so it rounds to 11 × 900 = 9900 s = 2:45:00.
            return TimeSpan.FromTicks((long)DoubleExtensions.RoundToNearest(value.Ticks, RoundTo.Ticks, MidpointRounding.AwayFromZero));
        }
    }
}
