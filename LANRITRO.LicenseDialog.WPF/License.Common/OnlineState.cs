namespace LANRITRO.License.Common
{
    /// <summary>
    /// The state the licence server gives a licence it sends.
    /// </summary>
    public enum OnlineState
    {
        None,
        Registered,
        Activated,
    }
}
