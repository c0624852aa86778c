namespace Briderix.Emulation
{
    /// <summary>
    /// The value selects which escape sequences the cursor keys send.
    /// </summary>
    public enum CursorKeys
    {
        /// <summary>
        /// Normal (ANSI/VT52)
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Application keys
        /// </summary>
        Application = 1
    }
}
