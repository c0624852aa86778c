/*
 * Exposes a read-only PinAssignment string that callers cannot set through this interface.
 */
namespace LANRITRO.UI.Interfaces
{
    public interface IHasPinAssignment
    {
        string PinAssignment { get; }

    }


}
