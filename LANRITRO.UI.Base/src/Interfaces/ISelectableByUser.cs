/*
 * Exposes a read-only IsSelectedByUser flag that cannot be changed through this interface.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface ISelectableByUser
    {

        bool IsSelectedByUser { get; }
    }
}
