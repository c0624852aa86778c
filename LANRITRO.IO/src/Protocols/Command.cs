namespace LANRITRO.IO.Protocols
{
    /// <summary>
    /// Enumeration of all available commands
    /// </summary>
    public enum Command
    {
        /// <summary>
        /// NotSet is the first member, so it is the default value; a Command that was never
        /// assigned reads as NotSet rather than Read.
        /// </summary>
        NotSet,
        /// <summary>
        /// Send read command
        /// </summary>
        Read,
        /// <summary>
        /// Send write command
        /// </summary>
        Write,
        /// <summary>
        /// Send read periodic start command
        /// </summary>
        ReadPeriodicStart,
        /// <summary>
        /// Send read periodic stop command
        /// </summary>
        ReadPeriodicStop,
        /// <summary>
        /// write a whole frame and get its response
        /// </summary>
        WriteFrame,
        /// <summary>
        /// Cancel data receiption
        /// </summary>
        Cancel,
        /// <summary>
        /// Appended last so the numeric values of the earlier commands stay unchanged.
        /// </summary>
        ReadTypeD,
    }
}
