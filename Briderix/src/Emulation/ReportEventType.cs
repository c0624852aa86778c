namespace Briderix.Emulation
{
    /// <summary>
    /// Report events
    /// </summary>
    internal enum ReportEventType
    {
        /// <summary>
        /// Generates CSI 0n No TermEvent malfunctions.
        /// </summary>
        Status,

        /// <summary>
        /// Generates CSI Pl; Pc; Pp R.
        /// </summary>
        CursorPosition
    }
}
