namespace LANRITRO.Extensions
{
    /// <summary>
    /// provides Extensions for long
    /// </summary>
    public static class LongExtensions
    {
        /// <returns>high integer value</returns>
        public static int GetHighInteger(this long value) => new LocalHiLoCalc(value).Integer1;
        /// <returns>high uinteger value</returns>
        [CLSCompliant(false)]
        public static uint GetHighUInteger(this long value) => new LocalHiLoCalc(value).UInteger1;
        /// <returns>low integer value</returns>
        public static int GetLowInteger(this long value) => new LocalHiLoCalc(value).Integer0;
        /// <returns>low uinteger value</returns>
        [CLSCompliant(false)]
        public static uint GetLowUInteger(this long value) => new LocalHiLoCalc(value).UInteger0;
    }
}
