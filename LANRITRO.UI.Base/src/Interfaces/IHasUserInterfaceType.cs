/*
 * Exposes a read-only UserInterfaceType, given as a string rather than an enum.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasUserInterfaceType
    {
        string UserInterfaceType { get; }
    }
}
