namespace Briderix.Emulation
{

    /// <summary>
    /// Unchanged lets a caller keep the current control-bit setting instead of choosing one.
    /// </summary>
    internal enum ControlBits
    {
        /// <summary>
        /// SevenBit
        /// </summary>
        SevenBit = 0,

        /// <summary>
        /// EightBit
        /// </summary>
        EightBit = 1,

        /// <summary>
        /// Unchanged
        /// </summary>
        Unchanged = 2
    }
}
