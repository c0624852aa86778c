namespace Briderix.Emulation
{
    /// <summary>
    /// Unchanged keeps the current level. Its numbering differs from TerminalType, so the two enums
    /// cannot be cast into each other.
    /// </summary>
    internal enum TerminalLevel
    {
        /// <summary>
        /// Tty
        /// </summary>
        Tty = 0,

        /// <summary>
        /// Vt52
        /// </summary>
        Vt52 = 1,

        /// <summary>
        /// Vt100
        /// </summary>
        Vt100 = 2,

        /// <summary>
        /// Vt220
        /// </summary>
        Vt220 = 3,

        /// <summary>
        /// Vt320
        /// </summary>
        Vt320 = 4,

        /// <summary>
        /// Unchanged
        /// </summary>
        Unchanged = 5
    }
}
