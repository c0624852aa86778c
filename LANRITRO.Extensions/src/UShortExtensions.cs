using System;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// Extenions for the <see cref="ushort"/> <see cref="System.Type"/>
    /// &#40;Unsigned Short (Integer)&#41;
    /// </summary>
    public static class UShortExtensions
    {

        /// <summary>
        /// Gets the High (Most-Significant (Left Most)) Byte portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the High Byte will be returned from</param>
        /// <returns>The High Byte value</returns>
        [CLSCompliant( false )]
        public static byte GetHighByte( this ushort value ) {
            // No ushort constructor exists, so the value is widened implicitly to a wider
            // single-value overload. The extra bytes stay zero and Byte1 still holds bits 8 to 15.
            // Example: 0x1234 gives 0x12.
            return new LocalHiLoCalc( value ).Byte1;
        }

        /// <summary>
        /// Gets the High (Most-Significant (Left Most)) SByte portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the High SByte will be returned from</param>
        /// <returns>The High SByte value</returns>
        [CLSCompliant( false )]
        public static sbyte GetHighSByte( this ushort value ) {
            // Bits 8 to 15 are read as signed, so 0xFF00 gives -1.
            return new LocalHiLoCalc( value ).SByte1;
        }

        /// <summary>
        /// Gets the Low (Least-Significant (Right Most)) Byte portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the Low Byte will be returned from</param>
        /// <returns>The Low Byte value</returns>
        [CLSCompliant( false )]
        public static byte GetLowByte( this ushort value ) {
            // Example: 0x1234 gives 0x34.
            return new LocalHiLoCalc( value ).Byte0;
        }

        /// <summary>
        /// Gets the Low (Least-Significant (Right Most)) SByte portion of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the Low SByte will be returned from</param>
        /// <returns>The Low SByte value</returns>
        [CLSCompliant( false )]
        public static sbyte GetLowSByte( this ushort value ) {
            // Bits 0 to 7 are read as signed, so 0x00FF gives -1.
            return new LocalHiLoCalc( value ).SByte0;
        }

        /// <summary>
        /// Swaps the High (Most-Significant (Left Most)) and Low (Least-Significant (Right Most))
        /// Bytes of the <paramref name="value"/>
        /// </summary>
        /// <param name="value">The value in which the Byte Positions will be swapped from.</param>
        /// <returns>A new value with the High and Low Byte Positions Swapped.</returns>
        [CLSCompliant( false )]
        public static ushort GetSwappedHighLowByte( this ushort value ) {
            // The value is split once, and its two bytes are fed back in reverse order below.
            var g = new LocalHiLoCalc( value );

            // The old low byte (Byte0) is passed as the new high byte. Example: 0x1234 has Byte1
            // 0x12 and Byte0 0x34, which gives 0x3412. Swapping twice returns the input.
            return new LocalHiLoCalc( g.Byte1, g.Byte0 ).UShort0;
        }
    }
}
