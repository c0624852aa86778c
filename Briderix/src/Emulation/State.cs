namespace Briderix.Emulation
{
    /// <summary>
    /// Parser states between escape-sequence bytes; None means plain text. The explicit numbers
    /// make None equal 0.
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// ReadingCSI
        /// </summary>
        ReadingCSI = 1,

        /// <summary>
        /// ReadingOSC
        /// </summary>
        ReadingOSC = 2,

        /// <summary>
        /// ReadingEscape1
        /// </summary>
        ReadingEscape1 = 3,

        /// <summary>
        /// ReadingEscape2
        /// </summary>
        ReadingEscape2 = 4,

        /// <summary>
        /// ReadingDCS
        /// </summary>
        ReadingDCS = 5,

        /// <summary>
        /// ReadingDCSST
        /// </summary>
        ReadingDCSST = 6
    }
}
