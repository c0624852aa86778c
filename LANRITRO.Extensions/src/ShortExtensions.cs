namespace LANRITRO.Extensions
{
    /// <summary>
    /// Provides Extensions for short from a positive or negative range
    /// </summary>
    public static class ShortExtensions
    {
        /// <returns>high byte</returns>
        public static byte GetHighByte(this short value) => new LocalHiLoCalc(value).Byte1;
        /// <returns>high sbyte</returns>
        [CLSCompliant(false)]
        public static sbyte GetHighSByte(this short value) => new LocalHiLoCalc(value).SByte1;
        /// <returns>low byte</returns>
        public static byte GetLowByte(this short value) => new LocalHiLoCalc(value).Byte0;
        /// <returns>low sbyte</returns>
        [CLSCompliant(false)]
        public static sbyte GetLowSByte(this short value) => new LocalHiLoCalc(value).SByte0;
        /// <returns>short with swapped low and high byte</returns>
        public static short GetSwappedHighLowByte(this short value)
        {
            // Byte0 is the low byte and Byte1 the high byte on little-endian platforms.
            LocalHiLoCalc bits = new(value);
            // Rebuilds the value with the byte roles reversed; e.g. 0x1234 becomes 0x3412.
            return new LocalHiLoCalc(bits.Byte1, bits.Byte0).Short0;
        }
    }
}
