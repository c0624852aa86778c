/*
 * Exposes a read-only IP address as a string, not a parsed address type.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasIpAddress
    {
        string IpAddress { get; }
    }
}
