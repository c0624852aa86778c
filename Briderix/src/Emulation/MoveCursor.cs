namespace Briderix.Emulation
{

    /// <summary>
    /// Only Relative and Absolute describe a movement; the other values reuse this enum for cursor
    /// reports, edits, and save and restore.
    /// </summary>
    internal enum MoveCursor
    {
        /// <summary>
        /// Relative
        /// </summary>
        Relative = 0,

        /// <summary>
        /// Absolute
        /// </summary>
        Absolute = 1,

        /// <summary>
        /// None
        /// </summary>
        None = 2,

        /// <summary>
        /// Report cursor position
        /// </summary>
        Report = 3,

        /// <summary>
        /// Insert
        /// </summary>
        Insert = 4,

        /// <summary>
        /// Delete
        /// </summary>
        Delete = 5,

        /// <summary>
        /// Save cursor position
        /// </summary>
        Save = 6,

        /// <summary>
        /// Restore cursor position
        /// </summary>
        Load = 7
    }
}
