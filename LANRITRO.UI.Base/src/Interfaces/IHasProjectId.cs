/*
 * Exposes a read-only ProjectId, held as a string rather than a number.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasProjectId
    {
        string ProjectId { get; }
    }


}
