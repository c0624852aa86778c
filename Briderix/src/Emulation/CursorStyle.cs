namespace Briderix.Emulation
{
    /// <summary>
    /// Cursor style enumberator
    /// </summary>
    public enum CursorStyle
    {
        /// <summary>
        /// Blinking block (default)
        /// </summary>
        Block = 0,

        /// <summary>
        /// Blinking underline
        /// </summary>
        Underline = 1,

        /// <summary>
        /// Blinking bar
        /// </summary>
        Bar = 2,

        /// <summary>
        /// Invisible
        /// </summary>
        Invisible = 3
    }
}
