namespace Briderix.Emulation
{
    /// <summary>
    /// Data direction enumerator
    /// </summary>
    public enum DataDirection
    {
        /// <summary>
        /// In
        /// </summary>
        In = 0,
        /// <summary>
        /// Out
        /// </summary>
        Out = 1
    }
}
