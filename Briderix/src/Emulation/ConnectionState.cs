namespace Briderix.Emulation
{
    /// <summary>
    /// ConnectionState
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Closed
        /// </summary>
        Closed = 0,

        /// <summary>
        /// Connected
        /// </summary>
        Connected = 1,

        /// <summary>
        /// ConnectedAndSecure
        /// </summary>
        ConnectedAndSecure = 2
    }
}
