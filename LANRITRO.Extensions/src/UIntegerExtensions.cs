using System;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// Extenions for the <see cref="uint"/> <see cref="System.Type"/> &#40;Unsigned Integer&#41;
    /// </summary>
    public static class UIntegerExtensions
    {

        /// <summary>
        /// Gets the High (Most-Significant (Left Most)) Short portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the High Short will be returned from</param>
        /// <returns>The High Short value</returns>
        [CLSCompliant( false )]
        public static short GetHighShort( this uint value ) {
            // The upper 16 bits are reinterpreted as signed, so 0xFFFF0000 gives -1, not 65535.
            return new LocalHiLoCalc( value ).Short1;
        }

        /// <summary>
        /// Gets the High (Most-Significant (Left Most)) Unsigned Short portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the High Unsigned Short will be returned from</param>
        /// <returns>The High Unsigned Short value</returns>
        [CLSCompliant( false )]
        public static ushort GetHighUShort( this uint value ) {
            // Example: 0x12345678 gives 0x1234.
            return new LocalHiLoCalc( value ).UShort1;
        }

        /// <summary>
        /// Gets the Low (Least-Significant (Right Most)) Short portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the Low Short will be returned from</param>
        /// <returns>The Low Short value</returns>
        [CLSCompliant( false )]
        public static short GetLowShort( this uint value ) {
            // The lower 16 bits are reinterpreted as signed, so 0x0000FFFF gives -1.
            return new LocalHiLoCalc( value ).Short0;
        }

        /// <summary>
        /// Gets the Low (Least-Significant (Right Most)) Unsigned Short portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the Low Unsigned Short will be returned from</param>
        /// <returns>The Low Unsigned Short value</returns>
        [CLSCompliant( false )]
        public static ushort GetLowUShort( this uint value ) {
            // Example: 0x12345678 gives 0x5678, with the upper half dropped.
            return new LocalHiLoCalc( value ).UShort0;
        }

    }
}
