/*
 * Exposes a read-only identifier string; implementers decide its format.
 */
namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasIdentifier
    {
        string Identifier { get; }
    }
}
