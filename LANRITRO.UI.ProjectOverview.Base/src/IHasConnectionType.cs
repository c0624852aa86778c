/*
 * Exposes a read-only connection type string; implementers decide its content.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasConnectionType
    {
        string ConnectionType { get; }
    }
}
