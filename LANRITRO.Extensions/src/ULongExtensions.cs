using System;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// Extenions for the <see cref="ulong"/> <see cref="System.Type"/> &#40;Unsigned Long &#40;Integer&#41;&#41;
    /// </summary>
    public static class ULongExtensions
    {

        /// <summary>
        /// Gets the High (Most-Significant (Left Most)) Integer portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the High Integer will be returned from</param>
        /// <returns>The High Integer value</returns>
        [CLSCompliant( false )]
        public static int GetHighInteger( this ulong value ) {
            // The upper 32 bits are reinterpreted as signed, so 0xFFFFFFFF00000000 gives -1.
            return new LocalHiLoCalc( value ).Integer1;
        }

        /// <summary>
        /// Gets the High (Most-Significant (Left Most)) Unsigned Integer portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the High Unsigned Integer will be returned from</param>
        /// <returns>The High Unsigned Integer value</returns>
        [CLSCompliant( false )]
        public static uint GetHighUInteger( this ulong value ) {
            // Example: 0x0000000100000002 gives 1.
            return new LocalHiLoCalc( value ).UInteger1;
        }

        /// <summary>
        /// Gets the Low (Least-Significant (Right Most)) Integer portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the Low Integer will be returned from</param>
        /// <returns>The Low Integer value</returns>
        [CLSCompliant( false )]
        public static int GetLowInteger( this ulong value ) {
            // The lower 32 bits are reinterpreted as signed, so any value whose low word is
            // 0xFFFFFFFF gives -1.
            return new LocalHiLoCalc( value ).Integer0;
        }

        /// <summary>
        /// Gets the Low (Least-Significant (Right Most)) Unsigned Integer portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the Low Unsigned Integer will be returned from</param>
        /// <returns>The Low Unsigned Integer value</returns>
        [CLSCompliant( false )]
        public static uint GetLowUInteger( this ulong value ) {
            // Example: 0x0000000100000002 gives 2, and the upper word has no effect.
            return new LocalHiLoCalc( value ).UInteger0;
        }
    }
}
