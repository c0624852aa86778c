namespace Briderix.Emulation
{
    /// <summary>
    /// Selective and Display are separate erase kinds from Normal.
    /// </summary>
    internal enum Erase
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Selective
        /// </summary>
        Selective = 1,

        /// <summary>
        /// Display
        /// </summary>
        Display = 2
    }
}
