namespace Briderix.Emulation
{
    /// <summary>
    /// ProxyType
    /// </summary>
    public enum ProxyType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Http
        /// </summary>
        Http = 1,
        /// <summary>
        /// Socks4
        /// </summary>
        Socks4 = 2,

        /// <summary>
        /// Socks5
        /// </summary>
        Socks5 = 3
    }
}
