namespace Briderix.Emulation
{
    /// <summary>
    /// NewLine
    /// </summary>
    public enum NewLine
    {
        /// <summary>
        /// CR
        /// </summary>
        Cr = 0,

        /// <summary>
        /// CR/LF
        /// </summary>
        CrLf = 1
    }
}
