/*
 * Exposes a read-only Data object from the ConfigurationData namespace.
 */
using LANRITRO.ConfigurationData;

namespace LANRITRO.UI.ProjectOverview
{
    public interface IHasData
    {
        Data Data { get; }
    }
}
