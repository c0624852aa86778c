namespace Briderix.Emulation
{
    /// <summary>
    /// Chracter set
    /// </summary>
    internal enum VtCharSet
    {
        /// <summary>
        /// Ascii
        /// </summary>
        Ascii = 0,

        /// <summary>
        /// Supplemental
        /// </summary>
        Supplemental = 1,

        /// <summary>
        /// Special
        /// </summary>
        Special = 2
    }
}
