/*
 * Exposes a read-only port name string; implementers decide its content.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasPortName
    {
        string PortName { get; }
    }
}
