namespace LANRITRO.License.Common
{
    /// <summary>
    /// How a post to the licence server ended.
    /// </summary>
    public enum ServerResult
    {
        Success,
        /// <summary>The server answered, but gave no licence.</summary>
        Refused,
        /// <summary>The server was not reached.</summary>
        Unreachable,
    }
}
